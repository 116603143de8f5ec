/*
 * Ends the race when the player touches this finish object and fills the results screen with a
 * score. While the game runs, dummy players entering or leaving contact raise or lower
 * WinnerCount, and the player's own arrival adds one more, so that count multiplies the final
 * score. The player's touch clears the shared running flag, so later collisions here do nothing.
 * It also hides the gameplay controls, calls PauseBGMusic, clears the timer's running flag, and
 * saves a beaten high score.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class GameFinish : MonoBehaviour
{
    public AudioManager audioManager;

    public GameObject GamePlayControls, GameFinished, PauseButton, MainMenuButon;

    public TimerController GameTimer;
    public TextMeshProUGUI GoldScoreText, TimeRemainingText, GoldBonusText, TimeBonusText, TotalCoinText, TotalTimeText, PlayerBouns, PlayerValue, WinnerCounts, PreviousRecord, CongratsText, TotalScoreText, TotalMoneyText;
    public GameObject NewRecord;
    private int ScoreCollected, TimeRemaining, WinnerCount;

    private void OnCollisionExit(Collision collision)
    {
        if (!PlayerMovement.theGameIsRunning) return; // Exit early if the game is over

        if (collision.collider.CompareTag("DummyPlayer"))
        {
            WinnerCount--;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(PlayerMovement.theGameIsRunning)
        {
            if (collision.collider.CompareTag("Player"))
            {

                WinnerCount++;
                PlayerMovement.theGameIsRunning = false;
                WinnerCounts.text = WinnerCount.ToString();

                // GetInt returns 0 when no high score is saved, so any positive first score counts
                // as a record.
                int HighScoreData = PlayerPrefs.GetInt("HighScore1");
                PreviousRecord.text = HighScoreData.ToString();

                GamePlayControls.SetActive(false);

                GameFinished.SetActive(true);

                ScoreCollected = PlayerMovement.CoinsCollected;
                // The cast drops fractional seconds, so 45.9 becomes 45.
                TimeRemaining = (int)TimerController.currentTime;
            
                GoldScoreText.text = ScoreCollected.ToString();
                TimeRemainingText.text = TimeRemaining.ToString();

                int GoldBonus, TimeBonus;

                // Integer division with a floor of 1: 600 coins gives 2, and 249 coins gives 0,
                // which becomes 1.
                GoldBonus = ScoreCollected / 250;

                if(GoldBonus <= 0)
                {
                    GoldBonus = 1;
                }

                int TotalCoin = ScoreCollected * GoldBonus;

                // Traced through: 600 coins and 45 seconds give TotalCoin 1200, TimeBonus 2,
                // TotalTime 90 and PlayerValue 1290, which becomes 1290 again with one winner
                // counted.
                TimeBonus = TotalCoin / 500;

                if(TimeBonus <= 0)
                {
                    TimeBonus = 1;
                }

                int TotalTime = TimeRemaining * TimeBonus;

                int PlayerValue = TotalCoin + TotalTime;

                GoldBonusText.text = GoldBonus.ToString();
                TimeBonusText.text = TimeBonus.ToString();
                TotalCoinText.text = TotalCoin.ToString();
                TotalTimeText.text = TotalTime.ToString();
                this.PlayerBouns.text = PlayerValue.ToString();
                // The local PlayerValue hides the field of the same name, so the field needs this.
                this.PlayerValue.text = PlayerValue.ToString();

                int UserScore = PlayerValue * WinnerCount;

                TotalScoreText.text = UserScore.ToString();
                TotalMoneyText.text = UserScore.ToString();

                PauseButton.SetActive(false);

                // Gives UI focus to the main menu button, so gamepad or keyboard navigation starts
                // there.
                EventSystem.current.SetSelectedGameObject(MainMenuButon);

                // A tie keeps the old record.
                if (UserScore > HighScoreData)
                {
                    CongratsText.text = "Congratulations !!! You have a new record.";

                    NewRecord.SetActive(true);
                    PlayerMovement.PauseBGMusic();
                    
                    GameTimer.GameIsRunning = false;

                    audioManager.Play("GameFinished");
                    
                    PlayerPrefs.SetInt("HighScore1", UserScore);
                }
                else
                {
                    CongratsText.text = "Congratulations !!!";
                    PlayerMovement.PauseBGMusic();

                    GameTimer.GameIsRunning = false;

                    audioManager.Play("GameFinished");

                    NewRecord.SetActive(false) ;
                }
                // Returning keeps the player's contact from also reaching the dummy check below.
                return;
            }

            if (collision.collider.CompareTag("DummyPlayer"))
            {
                WinnerCount++;
            }
        }
    }
}
