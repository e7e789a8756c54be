/*
 * Drives the loading scene: it hides the native loading screen and shows the privacy dialog on
 * first launch. Once the player agrees, or had already agreed, it downloads the preload group and
 * then loads GameScene. Init queries the size, OnGetPreloadedSize shows it and starts the
 * download, Update mirrors the progress onto the slider, and OnCompleted switches scenes.
 */
using System.Collections;
using System.Threading.Tasks;
using UnityEngine;

public class LoadingSceneView : MonoBehaviour
{
    [SerializeField]
    private string _preload = "must"; //预加载

    [SerializeField]
    private TMPro.TextMeshProUGUI _description;

    [SerializeField]
    private UnityEngine.UI.Slider _progress;

    private long _preloadSize;

    private Melnetro.AssetManager.AsyncOperations.AsyncOperationHandle _preloadOperationHandle;

    private bool _isDone = false;

    private GameObject defaultParent;
    PrivacyView privacyView;

    void Start()
    {
        _isDone = false;
        HideLoading();
        // On first launch Init waits until the agree button calls StartGameScene, and music and
        // sound are switched on as defaults.
        if (!PlayerPrefsUtil.GetBool("msg.game.first.agree.privacy"))
        {
            ShowPrivacyDialog();
            //初次登陆声音默认值       
            PlayerPrefsUtil.SetBool("settingdialog.bgm.status", true);
            PlayerPrefsUtil.SetBool("settingdialog.sound.status", true);
        }
        else
        {
            Init();
        }
    }

    void Init()
    {
        if (string.IsNullOrEmpty(_preload))
        {
            OnCompleted(null);
            return;
        }

        //预加载
        Melnetro.AssetManager.AssetManagerFacade.GetPreloadedSize(_preload).Completed += OnGetPreloadedSize;
    }


    public void SetDescription(string desc)
    {
        _description.text = desc;
    }

    public void SetProgress(float val)
    {
        _progress.value = val;
    }

    #region 预加载
    private void OnGetPreloadedSize(object size)
    {
        // If the size cannot be parsed as a long, the download never starts and the scene stays
        // here.
        if (!long.TryParse(size.ToString(), out _preloadSize))
        {
            return;
        }

        // Shown in megabytes, for example 5242880 / 1048576 = 5.
        SetDescription(string.Format("Downloading {0} M", _preloadSize * 1.0f / (1024 * 1024)));

        _preloadOperationHandle = Melnetro.AssetManager.AssetManagerFacade.DownloadPreloaded();
        _preloadOperationHandle.Completed += OnCompleted;
    }

    private void Update()
    {
        if (_preloadOperationHandle.IsValid() && !_preloadOperationHandle.IsDone)
        {
            SetProgress(_preloadOperationHandle.PercentComplete);
        }

    }

    private async void OnCompleted(object o)
    {
        // A half-second wait comes before the scene switch, whether or not a download took place.
        await Task.Delay(System.TimeSpan.FromSeconds(0.5));

        BFF.SceneLoader.LoadScene("GameScene");
    }
    #endregion
    void ShowPrivacyDialog()
    {
        string prefab_path_name = "Dialog/PrivacyDialog";
        if (defaultParent == null)
        {
            defaultParent = GameObject.Find("LoadingCanvas");
        }
        GameObject dialog = Instantiate(Resources.Load(prefab_path_name), defaultParent.transform) as GameObject;
        privacyView = dialog.GetComponent<PrivacyView>();
        privacyView.agree.onClick.AddListener(StartGameScene);
    }

    void StartGameScene()
    {
        // Storing this flag makes later launches skip the dialog and call Init directly.
        PlayerPrefsUtil.SetBool("msg.game.first.agree.privacy", true);
        Init();
    }
    //加载场景完成要执行的事情
    IEnumerator WaitForEndOfLoadingScene()
    {
        float delayTime = 0.2f;
        yield return new WaitForSeconds(delayTime);

        Singleton<NativeCallers>.GetInstance().HideLoading();

    }

    // 结束登入界面显示,隐藏Android Loading
    void HideLoading()
    {

        Singleton<NativeCallers>.GetInstance().HideLoading();
    }
}
