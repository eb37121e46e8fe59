using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Pause menu that opens and closes from player 0's Menu action and moves a highlight through
/// buttonsNavigation with directional input.
/// </summary>
public class MenuManager : MonoBehaviour {

	public static MenuManager Instance;

	//indica se o menu está aberto
	private bool isPaused;

	//referencia ao canvas do menu
	public GameObject canvasMenu;

	//referencia aos botoes do menu
	public Button[] buttonsNavigation;
	public int currrentNavigationButtomEnter;
	public int currrentNavigationButtomExit;
	private PointerEventData pointer;

	public bool canPause = true;

	void Awake(){
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		//inicia com o menu fechado
		canvasMenu.SetActive(false);
		// One shared pointer event is reused to fake hover, exit and submit on the buttons, so
		// keyboard and gamepad drive the same handlers as the mouse.
		pointer = new PointerEventData(EventSystem.current);
		currrentNavigationButtomEnter = 0;
		currrentNavigationButtomExit = 0;
		// The first button is highlighted at start, so the first Up or Down press has a matching
		// exit target.
		ExecuteEvents.Execute(buttonsNavigation[currrentNavigationButtomEnter].gameObject, pointer, ExecuteEvents.pointerEnterHandler);
	}

	void Update(){
		// Input is read only from the first player's action set, and only while pausing is allowed
		// and the version is not mobile.
		if (GameManager.Instance.playerActions.Count > 0) {
			if (!GameManager.Instance.isMobileVersion && canPause && GameManager.Instance.playerActions [0] != null) {
				//se apertar a tecla do menu mostra e esconde o menu
				if (GameManager.Instance.playerActions [0].Menu.WasPressed) {
					ShowHideMenu ();
				}


				//bloco de navegacao do menu
				if (isPaused) {
					//submit button
					if (GameManager.Instance.playerActions [0].Enter.WasPressed || GameManager.Instance.playerActions [0].Attack.WasPressed) {
						AudioManager.Instance.BtnClick ();
						ExecuteEvents.Execute (buttonsNavigation [currrentNavigationButtomEnter].gameObject, pointer, ExecuteEvents.submitHandler);
					}
				}

				//pointer enter and exit
				if (isPaused) {
					// Moving up or left steps back one button and wraps from the first button to
					// the last.
					if (GameManager.Instance.playerActions [0].Up.WasPressed || GameManager.Instance.playerActions [0].Left.WasPressed) {
						currrentNavigationButtomExit = currrentNavigationButtomEnter;
						currrentNavigationButtomEnter = currrentNavigationButtomEnter - 1;

						if (currrentNavigationButtomEnter < 0) {
							currrentNavigationButtomEnter = buttonsNavigation.Length - 1;
						}

						AudioManager.Instance.BtnHover ();
						// Enter is sent to the new button before exit is sent to the old one. When
						// buttonsNavigation has a single button, the same button gets exit last
						// and ends up unhighlighted.
						ExecuteEvents.Execute (buttonsNavigation [currrentNavigationButtomEnter].gameObject, pointer, ExecuteEvents.pointerEnterHandler);
						ExecuteEvents.Execute (buttonsNavigation [currrentNavigationButtomExit].gameObject, pointer, ExecuteEvents.pointerExitHandler);
					}
				}

				if (isPaused) {
					if (GameManager.Instance.playerActions [0].Down.WasPressed || GameManager.Instance.playerActions [0].Right.WasPressed) {

						currrentNavigationButtomExit = currrentNavigationButtomEnter;

						currrentNavigationButtomEnter = currrentNavigationButtomEnter + 1;

						// Moving down or right wraps from the last button back to the first.
						if (currrentNavigationButtomEnter >= buttonsNavigation.Length) {
							currrentNavigationButtomEnter = 0;
						}

						AudioManager.Instance.BtnHover ();
						ExecuteEvents.Execute (buttonsNavigation [currrentNavigationButtomEnter].gameObject, pointer, ExecuteEvents.pointerEnterHandler);
						ExecuteEvents.Execute (buttonsNavigation [currrentNavigationButtomExit].gameObject, pointer, ExecuteEvents.pointerExitHandler);
					}
				}
			}
		}
	}

	public void ShowHideMenu(){		
		//transforma o bool em exato contrario, tipo else, sem precisar fazer if e else
		isPaused = !isPaused; 
		//ativa ou desativa o objeto que referencia o menu baseado no bool isPause
		canvasMenu.SetActive(isPaused);
		//ativa ou desativa o timeScale baseado no bool isPause
		Time.timeScale = isPaused ? 0f : 1f;
	}

	public void BtnContinue(){
		//transforma o bool em exato contrario, tipo else, sem precisar fazer if e else
		isPaused = !isPaused; 
		//ativa ou desativa o objeto que referencia o menu baseado no bool isPause
		canvasMenu.SetActive(isPaused);
		//ativa ou desativa o timeScale baseado no bool isPause
		Time.timeScale = isPaused ? 0f : 1f;
	}

	/// <summary>
	/// Because this is clicked while paused, the toggle unpauses and restores timeScale to 1 before
	/// the scene changes, so the loaded scene does not start frozen.
	/// </summary>
	public void BtnMainMenu(){
		//transforma o bool em exato contrario, tipo else, sem precisar fazer if e else
		isPaused = !isPaused; 
		//ativa ou desativa o objeto que referencia o menu baseado no bool isPause
		canvasMenu.SetActive(isPaused);
		//ativa ou desativa o timeScale baseado no bool isPause
		Time.timeScale = isPaused ? 0f : 1f;

		// Players and their crosshairs are kept across scene loads.
		PlayerController.DestroyPlayers ();

		PhotonNetwork.Disconnect ();

		PhotonNetwork.LoadLevel ("MainMenu");
	}

	public void BtnQuit(){
		//fecha o jogo
		Application.Quit ();
	}
}
