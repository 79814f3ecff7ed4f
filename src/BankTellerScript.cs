/*
 * Points the bank panel's script at this teller object, then toggles that panel.
 */
using UnityEngine;

public class BankTellerScript : MonoBehaviour
{
    public void OpenBank()
    {
        UI.current.bankPanel.GetComponent<BankPanelUIScript>().bankTeller = this.gameObject;
        UI.current.ToggleBankPanel();        
    }
}
