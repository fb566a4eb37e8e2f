using UnityEngine;

/// <summary>
/// The upgrade page of the home hub; HomeManager closes its two help panels when the page opens.
/// </summary>
public class UpgradeManager : MonoBehaviour
{
	public GameObject helpLife;
	public GameObject helpLight;

	public void CloseHelpLife()
	{
		helpLife.SetActive(false);
	}

	public void CloseHelpLight()
	{
		helpLight.SetActive(false);
	}
}
