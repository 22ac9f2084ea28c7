using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the references that WelnoriaUI.Awake assigns. Whether this object is active decides if
/// those elements stay shown.
/// </summary>
public class WelnoriaUIManager : MonoBehaviour {

	public WelnoriaUI hungerText, hungerTextShadow, hungerFront, hungerBack;
	public WelnoriaUI thirstText, thirstTextShadow, thirstFront, thirstBack;
	public WelnoriaUI energyText, energyTextShadow, energyFront, energyBack;
	public WelnoriaUI breathText, breathTextShadow, breathFront, breathBack;

	void Start () {
		
	}

	void Update () {
		
	}
}
