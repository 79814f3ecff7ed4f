using UnityEngine;

/// <summary>
/// Hands this vendor and its NPC type ID to the store panel before opening it.
/// </summary>
public class VendorScript : MonoBehaviour
{
    public bool overflowVendor = false;
    
    public void OpenStore()
    {
        StoreUISCript storeUIScript = UI.current.storePanel.GetComponent<StoreUISCript>();
        storeUIScript.vendor = this.gameObject;
        // Requires an NPC component on the same GameObject, or this throws.
        storeUIScript.npcServerTypeID = storeUIScript.vendor.GetComponent<NPC>().npcID;
        storeUIScript.overflowVendor = overflowVendor;

        
        UI.current.ToggleStorePanel();
    }
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
