/*
 * Shows one menu panel by ID, hiding the other panels and switching to menu music. It also
 * requests adverts on the exit screen and after repeated retries.
 */
using UnityEngine;

public class menuInterfaces : MonoBehaviour {

	public GameObject background;
	public GameObject mainMenu;
	public GameObject advertsPanel;
	public GameObject exitGame;


	public const int MAIN_MENU = 0;
	public const int EXITGAME = 1;
	
	public starCounter counter;
	
	public DynamicAds dynamicAds;
	
	Transform lookAt;
	
	public MoreGamesPage moreGamesPage;

	// Use this for initialization
	void Start () 
	{
	}
	
	/// <summary>
	/// Every panel is hidden first, so any ID other than the two constants leaves only the root
	/// active.
	/// </summary>
	public void setupMenu(int id)
	{
		gameObject.SetActive(true);
		mainMenu.SetActive(false);
		advertsPanel.SetActive(false);
		exitGame.SetActive(false);
		
		switch(id)
		{
		case MAIN_MENU:
			dynamicAds.refreshAdvert();

			mainMenu.SetActive(true);
			advertsPanel.SetActive(true);
			initBackground();
			break;
		case EXITGAME:
			Main.instance.showAdvertNow = true;
			exitGame.SetActive(true);
			initBackground();
			break;
		}
	}

	private int failNum;
	
	public void checkRetry()
	{
		failNum++;
		// Every third call requests an advert and restarts the count.
		if(failNum >= 3)
		{
			Main.instance.showAdvertNow = true;
			failNum = 0;
		}
	}
	
	private void initBackground()
	{
		Main.instance.swapMusic(Main.instance.menuTune);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
