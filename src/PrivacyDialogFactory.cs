/*
 * Instantiates the privacy dialog prefab on start under the object named Canvas, unless a caller
 * supplies a parent.
 */
using UnityEngine;

using BFF;

public class PrivacyDialogFactory : MonoBehaviour
{
    private GameObject defaultParent;
    GameObject PrivacyDialog;
    void Start()
    {
        ShowDialog(null, 0);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowDialog(GameObject parent, int dialogType)
    {
        if (parent == null)
        {
            if (defaultParent == null)
            {
                // The Canvas lookup is cached after the first call.
                defaultParent = GameObject.Find("Canvas");
            }
            parent = defaultParent;
        }
        string prefab_path_name = "Dialog/PrivacyDialog";
        ShowPrivacyDialog(prefab_path_name, parent, dialogType);
    }

    public void ShowPrivacyDialog(string dialogPath, GameObject parent, int dialogType)
    {
        // A later call while the dialog exists creates no second copy.
        if (PrivacyDialog == null)
        {
            PrivacyDialog = Instantiate(Resources.Load(dialogPath), parent.transform) as GameObject;
        }
    }
}
