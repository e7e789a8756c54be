/*
 * Prepares the ground warehouse on this object: Awake fetches the XmlOperationUtil instance and
 * the context and attaches GroundViewModels; the other lifecycle methods are empty.
 */
using UnityEngine;
using BFF;
using TMPro;

public class GroundFactory : MonoBehaviour
{
    private Context context;
    private XmlOperationUtil xmlOperationUtil;
    private GroundModel groundModel;

    private void Awake()
    {
        xmlOperationUtil = XmlOperationUtil.GetInstance();
        context = gameObject.GetContext();
        gameObject.AddComponent<GroundViewModels>();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
    }
}
