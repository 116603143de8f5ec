/*
 * Acts as a finish object: while the shared running flag is set, it keeps a count of touching
 * bodies tagged DummyPlayer. The first Player collision stops the game, computes a score from the
 * static coin count and remaining timer value, fills the results panel, and stores the score under
 * "HighScore2" in PlayerPrefs when it beats the saved value.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

public class GameFinish2 : MonoBehaviour
{

    public AudioManager audioManager;
    public GameObject GamePlayControls;
    public GameObject GameFinished;
    public GameObject PauseButton;
    public GameObject MainMenuButon;
    public TimerController GameTimer;

    public TextMeshProUGUI GoldScoreText;
    public TextMeshProUGUI TimeRemainingText;
    public TextMeshProUGUI GoldBonusText;
    public TextMeshProUGUI TimeBonusText;
    public TextMeshProUGUI TotalCoinText;
    public TextMeshProUGUI TotalTimeText;
    public TextMeshProUGUI PlayerBouns;
    public TextMeshProUGUI PlayerValue;
    public TextMeshProUGUI WinnerCounts;
    public TextMeshProUGUI PreviousRecord;
    public TextMeshProUGUI CongratsText;
    public TextMeshProUGUI TotalScoreText;
    public TextMeshProUGUI TotalMoneyText;

    public GameObject NewRecord;
    private int ScoreCollected;
    private int TimeRemaining;

    /// <summary>
    /// Entering adds one and leaving subtracts one, both only while the game runs; the Player's hit
    /// adds one more before the count becomes the score multiplier.
    /// </summary>
    private int WinnerCount = 0;

    void OnCollisionExit(Collision collision)
    {

        if (PlayerMovement.theGameIsRunning)
        {

            if (collision.collider.CompareTag("DummyPlayer"))
            {
                WinnerCount--;
            }

        }
       
    }

    private void OnCollisionEnter(Collision collision)
    {

        if (PlayerMovement.theGameIsRunning)
        {

            if (collision.collider.CompareTag("Player"))
            {

                WinnerCount++;

                // Clearing the shared flag first means this branch runs once, and later enters and
                // exits no longer change the count.
                PlayerMovement.theGameIsRunning = false;

                WinnerCounts.text = WinnerCount.ToString();

                int GoldBonus;
                int TimeBonus;
                int PlayerValue;
                int TotalTime;
                int TotalCoin;
                int PreviousHighScore = PlayerPrefs.GetInt("HighScore2", 0);

                PreviousRecord.text = PreviousHighScore.ToString();

                GamePlayControls.SetActive(false);
                GameFinished.SetActive(true);
                ScoreCollected = PlayerMovement.CoinsCollected;
                TimeRemaining = (int)TimerController.currentTime;

                GoldScoreText.text = ScoreCollected.ToString();
                TimeRemainingText.text = TimeRemaining.ToString();

                // Integer division, so 600 coins give a bonus of 2 and TotalCoin 1200; anything
                // under 250 gives 0, which is raised to 1 so the coins are not wiped out.
                GoldBonus = ScoreCollected / 250;

                if(GoldBonus <= 0)
                {
                    GoldBonus = 1;
                }

                TotalCoin = ScoreCollected * GoldBonus;

                GoldBonusText.text = GoldBonus.ToString();
                TotalCoinText.text = TotalCoin.ToString();

                // Continuing the example, 1200 / 500 gives 2, so 30 seconds left become TotalTime
                // 60 and PlayerValue 1260.
                TimeBonus = TotalCoin / 500;

                if(TimeBonus <= 0)
                {
                    TimeBonus = 1;
                }

                TotalTime = TimeRemaining * TimeBonus;
              

                TimeBonusText.text = TimeBonus.ToString();
                TotalTimeText.text = TotalTime.ToString();

                PlayerValue = TotalCoin + TotalTime;

                PlayerBouns.text = PlayerValue.ToString();
                // The local PlayerValue hides the text field of the same name, so the field is
                // reached through this.
                this.PlayerValue.text = PlayerValue.ToString();
             

                // With WinnerCount 3, the example gives 3780.
                var UserScore = PlayerValue * WinnerCount;

                TotalScoreText.text = UserScore.ToString();
                TotalMoneyText.text = UserScore.ToString();
            

                PauseButton.SetActive(false);

                // Moves UI focus to the main menu button for keyboard or controller navigation.
                EventSystem.current.SetSelectedGameObject(MainMenuButon);

                // A score equal to the saved one is not a record; the return skips the ending
                // below, which repeats the same stop steps without saving.
                if (UserScore > PreviousHighScore)
                {
                    CongratsText.text = "Congratulations !!! You have a new record.";
                    NewRecord.SetActive(true);
                    PlayerMovement.PauseBGMusic();
                    GameTimer.GameIsRunning = false;
                    audioManager.Play("GameFinished"); 
                    PlayerPrefs.SetInt("HighScore2", UserScore);
                    return;
                }

                CongratsText.text = "Congratulations !!!";
                PlayerMovement.PauseBGMusic();
                GameTimer.GameIsRunning = false;
                audioManager.Play("GameFinished");
                NewRecord.SetActive(false);

                return;
            }


            else if (collision.collider.CompareTag("DummyPlayer"))
            {
                WinnerCount++;
            }


        }
      

    }

}
