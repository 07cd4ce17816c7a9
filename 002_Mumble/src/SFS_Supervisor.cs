/*
 * Shows exactly one of three menu panels, chosen by currentState. Awake hides them all and starts
 * in Login. Update reapplies the active set every frame, so changing currentState switches panels
 * on the next frame.
 */
using UnityEngine;

public class SFS_Supervisor : MonoBehaviour {
	
	public MenuStates currentState;
	
	public GameObject loginMenu;
	public GameObject createInstantMenu;
	public GameObject createAdvancedMenu;
	
	void Awake () {
		loginMenu.SetActive(false);
		createInstantMenu.SetActive(false);
		createAdvancedMenu.SetActive(false);
		
		currentState = MenuStates.Login;
	}
	
	void Update () {
		switch (currentState) {
			case MenuStates.Login:
				loginMenu.SetActive(true);
				createInstantMenu.SetActive(false);
				createAdvancedMenu.SetActive(false);
			break;
			case MenuStates.InstantCreate:
				loginMenu.SetActive(false);
				createInstantMenu.SetActive(true);
				createAdvancedMenu.SetActive(false);	
			break;
			case MenuStates.AdvancedCreate:
				loginMenu.SetActive(false);
				createInstantMenu.SetActive(false);
				createAdvancedMenu.SetActive(true);		
			break;
		}
	}
	
	public enum MenuStates {
		Login,
		InstantCreate,
		AdvancedCreate
	}
}
