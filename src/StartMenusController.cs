/*
 * Switches between the main menu and three panels: instructions, credits and a level-select
 * screen. Each toggle method hides the main menu when it opens its panel and restores it when it
 * closes, so the same button can both open and close. Opening level select first reloads saved
 * progress and unlocks the matching level buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartMenusController : MonoBehaviour {

    public GameObject menuInstructions;
    public GameObject menuCredits;
    public GameObject mainMenu;
    public GameObject menuBeforeStart;
    public Button buttonlvl2;
    public Button buttonlvl3;
    public Button buttonlvl4;
    public Button buttonlvl5;
    private int lvl;

    // Use this for initialization
    void Start()
    {

        // The panels start hidden, and the main menu keeps whatever state the scene gave it.
        menuInstructions.SetActive(false);
        menuCredits.SetActive(false);
        menuBeforeStart.SetActive(false);
        Cursor.visible = true;

    }

    public void closeGame()
    {
        Application.Quit();
    }

    public void MenuIntructions()
    {
        if (!menuInstructions.activeSelf)
        {
            mainMenu.SetActive(false);
            menuInstructions.SetActive(true);

        }
        else
        {
            menuInstructions.SetActive(false);
            mainMenu.SetActive(true);
        }

    }

    public void MenuCredits()
    {

        if (!menuCredits.activeSelf)
        {
            mainMenu.SetActive(false);
            menuCredits.SetActive(true);

        }
        else
        {

            menuCredits.SetActive(false);
            mainMenu.SetActive(true);
        }

    }

    public void MenuBeforeStart()
    {

        if (!menuBeforeStart.activeSelf)
        {
            // Buttons are updated before the panel becomes visible.
            checkButtons();
            mainMenu.SetActive(false);
            menuBeforeStart.SetActive(true);

        }
        else
        {
            menuBeforeStart.SetActive(false);
            mainMenu.SetActive(true);
        }
    }

    void checkButtons()
    {
        // Load leaves levelReached unchanged if the save file is missing or does not hold an
        // integer.
        SaveLoadLevelState.Load();
        lvl = SaveLoadLevelState.levelReached;

        // The cases are cumulative, so a saved level of 4 unlocks buttons 2, 3 and 4. Any other
        // value, including 0, 1 or anything above 5, changes nothing, and no case ever makes a
        // button non-interactable.
        switch (lvl)
        {
            case 2:
                buttonlvl2.interactable = true;
                break;
            case 3:
                buttonlvl2.interactable = true;
                buttonlvl3.interactable = true;
                break;
            case 4:
                buttonlvl2.interactable = true;
                buttonlvl3.interactable = true;
                buttonlvl4.interactable = true;
                break;
            case 5:
                buttonlvl2.interactable = true;
                buttonlvl3.interactable = true;
                buttonlvl4.interactable = true;
                buttonlvl5.interactable = true;
                break;
            default:
                break;
        }

    }
}
