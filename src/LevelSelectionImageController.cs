/*
 * Runs a carousel of level images for level selection. Next and PreviousLevel slide the centred
 * image out to one side, place the new image at the opposite spawn point and tween it to the
 * centre, wrapping around the list. Each move updates the Play button and passes the new 1-based
 * level number to LevelSelectionUIManager. LevelSelection1 to 4 jump to indices 0 to 3 by
 * repeating these single steps.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// This class contaisn all the functionality foe the level selection screen which comes before the play , so that player select the desired level
/// </summary>
public class LevelSelectionImageController : MonoBehaviour 
{
    #region Variables


    private int currentIndex = 0;
    private int nextIndex = 0;
    public List<GameObject> levelList;
    public Transform spawnPointLeft;
    public Transform spawnPointCenter;
    public Transform spawnPointRight;
    private GameObject currentLevel;
    private GameObject nextLevel;
    public GameObject gcLockImage;
    public GameObject azLockImage;
    public Button playButton;
    float moveTime = 0.5f;
    public float speed = 10;
    /// <summary>
    /// Nothing in this class changes it, so it stays 0 and every entry of levelList can be reached.
    /// </summary>
    int numberOfLevelLocked = 0;
    #endregion
    void Start()
    {
        // OnEnable runs before Start on first activation. That is not a problem because
        // currentIndex is 0, so LevelSelection1 makes no move.
        currentLevel = levelList[0];
    }

    private void OnEnable()
    {
        if (DatabaseManager.Instance.isGCUnlock)
        {
            gcLockImage.SetActive(false);
        }
        if (DatabaseManager.Instance.isAZUnlock)
        {
            azLockImage.SetActive(false);
        }
        LevelSelection1();
    }

    /// <summary>
    /// This function is used to scroll the level Image to next position
    /// </summary>
    public void Next()
    {
        currentIndex ++;
        // Wraps past the last reachable entry: with four levels and none locked, index 3 becomes
        // 4, which exceeds 3, so it resets to 0.
        if (currentIndex + numberOfLevelLocked > levelList.Count-1)
        {
            currentIndex = 0;
        }
        nextLevel = levelList[currentIndex];
        nextLevel.transform.position = spawnPointRight.position;
        iTween.MoveTo(currentLevel, spawnPointLeft.position, moveTime);
        currentLevel = nextLevel;
        iTween.MoveTo(currentLevel, spawnPointCenter.position, moveTime);
        // The Play button is disabled when the centred level's first child is active.
        if(currentLevel.transform.GetChild(0).gameObject.activeSelf)
        {
            playButton.interactable = false;
        }
        else
        {
            playButton.interactable = true;
        }
        LevelSelectionUIManager.Instance.ChangeModeType(currentIndex + 1);
    }

    /// <summary>
    /// This function is to scroll level select image in previous position
    /// </summary>
    public void PreviousLevel()
    {
        currentIndex --;
        if (currentIndex < 0)
        {
            // Going below 0 wraps to the last reachable entry: with four levels, -1 becomes 3.
            currentIndex = levelList.Count - (1+numberOfLevelLocked);
        }
       
        nextLevel = levelList[currentIndex];
        nextLevel.transform.position = spawnPointLeft.position;
        iTween.MoveTo(currentLevel, spawnPointRight.position, moveTime);
        currentLevel = nextLevel;
        iTween.MoveTo(currentLevel, spawnPointCenter.position, moveTime);
        if (currentLevel.transform.GetChild(0).gameObject.activeSelf)
        {
            playButton.interactable = false;
        }
        else
        {
            playButton.interactable = true;
        }
        LevelSelectionUIManager.Instance.ChangeModeType(currentIndex + 1);
    }

    public void NextButtonClicked()
    {
        Next();
    }
    public void PreviousButtonClicked()
    {
        PreviousLevel();
    }

    public void LevelSelection1()
    {
        if (currentIndex != 0)
        {
            // Steps back once per position. From index 3, size is 2, so the loop runs three times
            // and ends at 0.
            int size = currentIndex - 1;
            for (int i = 0; i <= size; i++)
            {
                print(size);
                PreviousLevel();
            }
        }
    }

    public void LevelSelection2()
    {
        if (currentIndex != 1)
        {
            // From 0, one Next reaches 1 and size becomes -1, so the loop is skipped. From 3, size
            // is 1 and two steps back land on 1.
            if (currentIndex == 0)
            {
                Next();
            }
            int size = currentIndex - 2;
            for (int i = 0; i <= size; i++)
            {
                PreviousLevel();
            }
        }

    }

    public void LevelSelection3()
    {
        if (currentIndex != 2)
        {
            if (currentIndex == 3)
            {
                PreviousLevel();
            }
            // From 0 this runs one Next to reach 1, and the check below then adds another Next to
            // reach 2.
            if (currentIndex == 0)
            {
                int size = currentIndex + 1;
                for (int i = 0; i < size; i++)
                {
                    Next();
                }
            }
            if (currentIndex == 1)
            {
                Next();
            }
        }
        
    }

    public void LevelSelection4()
    {
        if (currentIndex != 3)
        {
            // From 0 three Nexts reach 3, from 1 two do, and from 2 one does. Each branch leaves
            // the index outside the checks that follow it.
            if (currentIndex == 0)
            {
                int size = currentIndex + 2;
                for (int i = 0; i <= size; i++)
                {
                    print(size);
                    Next();
                }
            }
            if (currentIndex == 1)
            {
                int size = currentIndex;
                for (int i = 0; i <= size; i++)
                {
                    print(size);
                    Next();
                }
            }
            if (currentIndex == 2)
            {
                Next();
            }
        }
    }
}
