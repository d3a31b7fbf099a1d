/*
 * Handles the start menu of the customize scene. Each of its two buttons, behind the shared
 * cManager.buttonCount lockout, plays the OK sound and tap effect, hides this menu and opens
 * either the ship menu or the secret weapon menu.
 */
using UnityEngine;

public class StartMenuManager : MonoBehaviour {

	public GameObject ShipMenuButton;
	public GameObject SecretWeaponButton;

	private CustomizeSceneManager cManager;

	// Use this for initialization
	void Start () {
        cManager = (CustomizeSceneManager)GameObject.FindObjectOfType(typeof(CustomizeSceneManager));
        transform.localPosition = new Vector3(cManager.baseWidth, 0, -1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //表示
    public void toActive()
    {
    }

    //艦メニューボタンが押された
    public void pushShipMenuButton()
    {
        // A press counts only when buttonCount is not above zero; 0.5 then blocks presses until it
        // is no longer positive.
        if (cManager.buttonCount > 0)
        {
            return;
        }
        cManager.buttonCount = 0.5f;

        SoundManager.Instance.runOkButtonSE();
        ((TapParticle)GameObject.FindObjectOfType(typeof(TapParticle))).pushButton();
        cManager.hideStartMenu();
        cManager.showShiptMenu();
    
    }

    //秘密兵器ボタンが押された
    public void pushSecretWeaponButton()
    {
        if (cManager.buttonCount > 0)
        {
            return;
        }
        cManager.buttonCount = 0.5f;

        SoundManager.Instance.runOkButtonSE();
        ((TapParticle)GameObject.FindObjectOfType(typeof(TapParticle))).pushButton();
        cManager.hideStartMenu();
        cManager.showSecretWeaponMenu();
    }
}
