/*
 * MonoBehaviour that implements IElevatorView and exposes inspector-assigned UI references for the
 * elevator. These are the moving object, its text and progress image, an upgrade button with cost,
 * grade and speed labels, a tap button, a cash slider and three sprites.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ElevatorView : MonoBehaviour, IElevatorView
{

    [SerializeField] public GameObject Elevator;
    [SerializeField] public TextMeshProUGUI elevatorText;
    [SerializeField] public Image progress;
    public LevelButtonView LevelButtonView
    {
        get
        {
            return null;
        }
    }

    public bool HasManagerAssigned
    {
        set
        {
        }
    }

    public bool TutorialUnlocked
    {
        set
        {
        }
    }

    public bool EmptyManagerVisible
    {
        set
        {
        }
    }

    public bool UpgradeButtonVisible
    {
        set
        {
        }
    }

    public bool TutorialArrowVisible
    {
        set
        {
        }
    }

    public void LoadGoldAnimation(float time)
    {
    }

    public void MoveToPosition(float positionY, float time)
    {
    }

    public void MoveToTop(float time)
    {
    }

    public void SetGoldAmount(long goldAmount, long maxGold)
    {
    }

    public void SetPosition(float posY)
    {
    }

    public void SetPositionToTop()
    {
    }

    public void UnloadGoldAnimation(float time)
    {
    }

    public void UpdateGoldAnimationLength(float newTime)
    {
    }

    /// <summary>
    /// These public fields, like the serialized ones above, are wired in the inspector; nothing in
    /// this class assigns them.
    /// </summary>
    public Button upgrade;
    public TextMeshProUGUI needCoin;
    public TextMeshProUGUI grade;
    public TextMeshProUGUI elevatorSpeed;

    public Button ElevatorButton;
    public Slider cashProgressBar;

    public Sprite empty;
    public Sprite half;
    public Sprite whole;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
