/*
 * Switches the visible menu panel. OpenMenu records the previous panel, hides it, shows the
 * requested one and picks the shop or default background. Some panels are hidden by scaling x to
 * zero and others by deactivating them, and infoMenu is toggled with certain panels. Open maps
 * integer indexes from UI events and other scripts to panels, playing the dismiss sound for 0 and
 * the click sound otherwise. Index -1 hides the current panel without showing another, which the
 * mini-games use. Back reopens the previous panel.
 */
using UnityEngine;

public class MainController : MonoBehaviour
{
    public GameManager GM;

    public Transform MainMenu;
    public Transform BrawlersMenu;
    public GameObject ShopMenu;
    public GameObject SettingMenu;
    public GameObject ProfileMenu;
    public GameObject IconsMenu;
    public Transform ShowBrawler;
    public Transform MiniGames;
    public Transform achive;

    public GameObject infoMenu;

    /// <summary>
    /// Scale (0,1) collapses a panel's width so it is hidden while its object stays active; (1,1)
    /// restores it.
    /// </summary>
    Vector2 disable = new Vector2(0, 1);
    Vector2 enable = new Vector2(1, 1);

    public Menu lastPanel = Menu.Main;
    public Menu activePanel = Menu.Main;

    private void Start()
    {
        OpenMenu(Menu.Main);
    }
    public void Back()
    {
        GM.GoBack();
        // Back never returns to Icons or ShowBrawler; it goes to Main instead.
        if (lastPanel == Menu.Icons)
        {
            lastPanel = Menu.Main;
        }
        if (lastPanel == Menu.ShowBrawler)
        {
            lastPanel = Menu.Main;
        }
        // OpenMenu then sets lastPanel to the panel just left, so two Backs from Brawlers reached
        // from Main go to Main and then to Brawlers again.
        OpenMenu(lastPanel);
    }
    void OpenMenu(Menu panelMenu)
    {

        if (panelMenu != Menu.Shop)
        {
            GM.bgController.whatBG = GeneratorBgElements.BG.Default;
            GM.bgController.ChangeBackground();
        }
        else
        {
            GM.bgController.whatBG = GeneratorBgElements.BG.Shop;
            GM.bgController.ChangeBackground();
        }
        // Hiding runs before showing, so moving from Main to Shop first turns infoMenu off and
        // then back on, and reopening the active panel hides and reshows it.
        lastPanel = activePanel;
        activePanel = panelMenu;

        switch (lastPanel)
        {
            case Menu.Main:
                MainMenu.localScale = disable;
                infoMenu.SetActive(false);
                break;
            case Menu.Brawlers:
                BrawlersMenu.localScale = disable;
                break;
            case Menu.Shop:
                ShopMenu.SetActive(false);
                infoMenu.SetActive(false);
                break;
            case Menu.Setting:
                SettingMenu.SetActive(false);
                break;
            case Menu.Profile:
                ProfileMenu.SetActive(false);
                break;
            case Menu.Icons:
                IconsMenu.SetActive(false);
                break;
            case Menu.Achivements:
                achive.transform.localScale = disable;
                infoMenu.SetActive(false);
                break;
            case Menu.ShowBrawler:
                ShowBrawler.transform.localScale = disable;
                infoMenu.SetActive(false);
                break;
            case Menu.MiniGames:
                MiniGames.transform.localScale = disable;
                break;
            // None has no panel, so leaving or entering it only changes which panel is recorded.
            case Menu.None:
                break;
            default:
                break;
        }
        switch (activePanel)
        {
            case Menu.Main:
                MainMenu.localScale = enable;
                infoMenu.SetActive(true);
                break;
            case Menu.Brawlers:
                BrawlersMenu.localScale = enable;
                break;
            case Menu.Shop:
                ShopMenu.SetActive(true);
                infoMenu.SetActive(true);
                break;
            case Menu.Setting:
                SettingMenu.SetActive(true);
                break;
            case Menu.Profile:
                ProfileMenu.SetActive(true);
                break;
            case Menu.Icons:
                IconsMenu.SetActive(true);
                break;
            case Menu.Achivements:
                achive.transform.localScale = enable;
                infoMenu.SetActive(true);
                break;
            case Menu.ShowBrawler:
                ShowBrawler.transform.localScale = enable;
                infoMenu.SetActive(true);
                break;
            case Menu.MiniGames:
                MiniGames.transform.localScale = enable;
                break;
            case Menu.None:
                break;
            default:
                break;
        }


    }

    public void Open(int i)
    {
        // 0 plays the dismiss sound; every other value, including -1, plays the click sound.
        switch (i)
        {
            case 0:
                GM.Exit();
                break;
            default:
                GM.Click();
                break;
        }
        switch (i)
        {
            case -1:
                OpenMenu(Menu.None);
                break;
            case 0:
                OpenMenu(Menu.Main);
                break;
            case 1:
                OpenMenu(Menu.Brawlers);
                break;
            case 2:
                OpenMenu(Menu.Shop);
                break;
            case 3:
                OpenMenu(Menu.Setting);
                break;
            case 4:
                OpenMenu(Menu.Profile);
                break;
            case 5:
                OpenMenu(Menu.Icons);
                break;
            case 6:
                OpenMenu(Menu.Achivements);
                break;
            case 7:
                OpenMenu(Menu.ShowBrawler);
                break;
            case 8:
                OpenMenu(Menu.MiniGames);
                break;
            // Unknown indexes still play the click sound but leave the panels as they are.
            default:
                break;
        }
    }
}
public enum Menu {Main, Brawlers, Shop, Setting, Profile, Icons, Achivements, ShowBrawler, MiniGames, None};
