/*
 * Runs a scripted tutorial over the game scene. Awake hides HUD pieces, and later stages reveal
 * them one at a time while layering overlay prefabs, a guide figure, a dialog box, a mask and a
 * click catcher on top. Progress lives in key: each click on ClickBtn (or on the StepTwo button)
 * runs Achieve, which destroys the current guideContent and then runs the stage for the current
 * key. Stages that hand control to gameplay hide the click catcher and leave key unchanged; they
 * resume when a Messenger message subscribed in Start arrives, and most such handlers act only on
 * their first call through a first-time flag. The last click grants 1000 coins and tears the
 * tutorial down.
 */
using System.Collections;
using System.Collections.Generic;
using BFF;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx.Async;

public class NoviceGuidanceViewModel : MonoBehaviour
{
    public const int ADD_CAR_MANAGER = 1;
    public const int ADD_ELEVATOR_MANAGER = 2;
    public const int ADD_CORRIDORS_MANAGER = 3;
    

    /// <summary>
    /// Holds the HUD objects this tutorial toggles; Init takes it from the object named
    /// "SceneView".
    /// </summary>
    private NoviceGuidanceView noviceGuidanceView;

    private Messenger messenger;

    /// <summary>
    /// Most tutorial widgets are parented here, while the gameplay overlays (StepFive, StepEight,
    /// StepNine and others) go under Canvas.
    /// </summary>
    private GameObject NoviceGuidance;
    private GameObject Canvas;
    private GameObject mask;
    private GameObject GuidePeople;
    private GameObject DialogBox;
    private Button ClickBtn;
    private GameObject guideContent;
    /// <summary>
    /// Set on the first mine result; from then on every mine result also removes the StepTwentyTwo
    /// overlay.
    /// </summary>
    private bool destroyStepTwentyTwo;
    /// <summary>
    /// Found by its clone name in step5Result, hidden there, and re-activated in step13.
    /// </summary>
    private GameObject manager;
    
    private GameObject coins;
    
    private GameObject StepThirteen;
    private GameObject GuideTo;
    
    /// <summary>
    /// One GuideTo marker per manager type: created by the Add*Manager methods, hidden by
    /// HideGuideTo and destroyed by CancelGuideTo.
    /// </summary>
    private GameObject CarManagerGuideTo;
    private GameObject ElevatorManagerGuideTo;
    private GameObject CorridorManagerGuideTo;
    
    
    /// <summary>
    /// Stage counter read by Achieve; Step1 raises it from 1 to 2 before any click, so the first
    /// click runs Step2.
    /// </summary>
    private int key = 1;
    /// <summary>
    /// Counts CancelGuideTo calls; reaching three lets HideGuideTo finish stage 13.
    /// </summary>
    private int passCount;
    


    /// <summary>
    /// Copies of HUD displays shown above the mask; step16 and step21 destroy them.
    /// </summary>
    private GameObject idleIncome;
    private GameObject elevatorProgress;
    private GameObject elevatorSpeed;

    private GameObject carProgress;
    private GameObject carSpeed;

    private GameObject corridorsProgress;
    private GameObject corridorsSpeed;
    
    
    
    private GameObject StepTwentyTwo;
    
    
    private void Awake()
    {
        // Path and name lookups: these objects must already exist when Awake runs.
        NoviceGuidance = GameObject.Find("UICanvas/NoviceGuidance");
        Canvas = GameObject.Find("Canvas");
        Context context = gameObject.GetContext();
        messenger = context.Get<Messenger>();
        // Calling Init from Awake hides the HUD pieces before the first frame is drawn.
        Init();
      
    }

    private void Init()
    {
        // Later stages re-enable these as they are introduced, for example Step4 the mining
        // button, step9 the ground coins and step14 the idle income.
        noviceGuidanceView = GameObject.Find("SceneView").GetComponent<NoviceGuidanceView>();
        noviceGuidanceView.idleIncome.SetActive(false);
        noviceGuidanceView.superCoins.SetActive(false);
        noviceGuidanceView.buttonAscension.SetActive(false);
        noviceGuidanceView.elevatorUpGradeBtn.SetActive(false);
        noviceGuidanceView.carUpGradeBtn.SetActive(false);
        noviceGuidanceView.elevatorSkill.SetActive(false);
        noviceGuidanceView.carSkill.SetActive(false);
        noviceGuidanceView.elevatorManager.SetActive(false);
        noviceGuidanceView.carManager.SetActive(false);
        noviceGuidanceView.groundCoins.SetActive(false);

        noviceGuidanceView.elevatorProfitSpeed.SetActive(false);
        noviceGuidanceView.carProfitSpeed.SetActive(false);
        
        noviceGuidanceView.miningCoinsBtn.SetActive(false);
        noviceGuidanceView.miningSuperCoinsBtn.SetActive(false);
        
        noviceGuidanceView.elevatorAvenue.SetActive(false);
        noviceGuidanceView.elevator.SetActive(false);
        noviceGuidanceView.elevatorMiner.SetActive(false);
        noviceGuidanceView.car.SetActive(false);
        
        noviceGuidanceView.elevatorProgress.SetActive(false);
        noviceGuidanceView.carProgress.SetActive(false);

    }

    void Start()
    {
        // Handlers are registered first, then the open-dialog message is posted; Destroy later
        // posts the matching close message.
        Scribe(messenger);
        messenger.Post("msg.util.open.dialog");
        NoviceGuidanceInit();
    }

    //订阅
    private void Scribe(Messenger messenger)
    {
        // msg.step.mine resumes after Step5, msg.step.eight after Step8, the corridor result
        // message counts toward stage 19 and msg.step.twentythree resumes after step22; the three
        // int messages drive the manager markers of stage 13.
        messenger.Subscribe("msg.step.mine",stepMineResult);
        messenger.Subscribe("msg.step.eight",step8Result);
        messenger.Subscribe("msg.corridors.add.coins",step9);
        messenger.Subscribe("msg.step.nine",step9Result);
        messenger.Subscribe("msg.ground.addcoin",step10);
        messenger.Subscribe("msg.start.ten.show.view",step10ShowView);
        messenger.Subscribe("msg.car.request.msg.collect",step10Result);
        messenger.Subscribe("msg.step.eleven",step11);
        messenger.Subscribe<int>("msg.guid.add.manager",AddManager);
        messenger.Subscribe<int>("msg.guid.cancel.guideto",CancelGuideTo);
        messenger.Subscribe<int>("msg.guid.hide.guideto",HideGuideTo);
        messenger.Subscribe("msg.coincenter.respone.corridor.result", step19Result);
        messenger.Subscribe("msg.step.twentythree", step23);
    }
    
    

    private void NoviceGuidanceInit()
    {
        // The mask and ClickBtn are created once and reused by every stage, and every ClickBtn
        // click goes to Achieve.
        mask = Instantiate(Resources.Load("NoviceGuidance/Mask"),NoviceGuidance.transform) as GameObject;
        ClickBtn = (Instantiate(Resources.Load("NoviceGuidance/ClickBtn"), NoviceGuidance.transform) as GameObject)?.GetComponent<Button>();
        ClickBtn.onClick.AddListener(Achieve);
        Step1();
    }

   
    
    private void Step1()
    {
        guideContent = Instantiate(Resources.Load("NoviceGuidance/StepFirst"), NoviceGuidance.transform) as GameObject;
        // Moving ClickBtn to the last sibling keeps it above the content just created, so it
        // receives the click.
        ClickBtn.transform.SetAsLastSibling();
        key++;
    }
    
    private void Step2()
    {
        // ClickBtn is hidden here, so the StepTwo prefab's own button advances instead; Achieve's
        // End then destroys that prefab.
        ClickBtn.gameObject.SetActive(false);
        guideContent = Instantiate(Resources.Load("NoviceGuidance/StepTwo"), NoviceGuidance.transform) as GameObject; 
        guideContent.GetComponentInChildren<Button>().onClick.AddListener(Achieve);
        key++;
        
    }

    private void Step3()
    {
        ClickBtn.gameObject.SetActive(true);
        // GuidePeople and DialogBox are created once here; later stages change the text of the
        // dialog's first child and toggle both instead of recreating them.
        GuidePeople = Instantiate(Resources.Load("NoviceGuidance/GuidePeople"), NoviceGuidance.transform) as GameObject;
        DialogBox = Instantiate(Resources.Load("NoviceGuidance/DialogBox"), NoviceGuidance.transform) as GameObject;
        DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "哇哦！恭喜你发现了这座矿山，谁知道地下埋了什么！从现在起。它属于你了哟！";
        ClickBtn.transform.SetAsLastSibling();
        key++;
    }
    
    private void Step4()
    {
        noviceGuidanceView.miningCoinsBtn.SetActive(true);
        DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "点击新矿层，赶紧开启你的挖矿之旅吧！";
        ClickBtn.transform.SetAsLastSibling();
        key++;
    }

    private void Step5()
    {
        // Key stays at 5, so no click advances from here; only the msg.step.mine handler does.
        GuidePeople.SetActive(false);
        DialogBox.SetActive(false);
        mask.SetActive(false);
        ClickBtn.gameObject.SetActive(false);
        guideContent = Instantiate(Resources.Load("NoviceGuidance/StepFive"), Canvas.transform) as GameObject;
    }



    private bool firstStep5Result = true;
    private void stepMineResult()
    {
        // The flag is false until step5Result has run once, so the first mine result only starts
        // stage 6, and later ones only clear the StepTwentyTwo overlay because step5Result then
        // does nothing.
        if (destroyStepTwentyTwo)
        {
            DestroyStepTwentyTwo();
        }
        
        step5Result();
    }

    
    //NoviceGuidance第5步监听挖矿按钮成功后返回结果
    private void step5Result()
    {
        if (firstStep5Result)
        {
            // End removes StepFive; ClickBtn is shown but non-interactable until Step7 re-enables
            // it after the one-second wait.
            End();
            noviceGuidanceView.miningCoinsBtn.SetActive(false);
            ClickBtn.interactable = false;
            ClickBtn.gameObject.SetActive(true);
            noviceGuidanceView.elevator.SetActive(true);
            noviceGuidanceView.elevatorAvenue.SetActive(true);
            manager = GameObject.Find("Manager(Clone)");
            manager.SetActive(false);
            StartCoroutine(startStep6());
            firstStep5Result = false;
            destroyStepTwentyTwo = true;
        }
    }

    //NoviceGuidance第6步等待1秒后执行第7步操作
    private IEnumerator startStep6()
    {
        //等待1秒
        yield return new WaitForSeconds(1f);
        // Runs as a coroutine on this component, so Step7 follows one second after the first mine
        // result.
        Step7();
    }

    //NoviceGuidance第7步操作
    private void Step7()
    {
        mask.SetActive(true);
        GuidePeople.SetActive(true);
        DialogBox.SetActive(true);
        DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "点击矿工，赶紧挖出第一桶金吧！";
        ClickBtn.gameObject.SetActive(true);
        ClickBtn.interactable = true;
        ClickBtn.transform.SetAsLastSibling();
        
        // Key goes from 5 to 6, so the next click runs Step8.
        key++;
    }

    //NoviceGuidance第8步操作
    private void Step8()
    {
        mask.SetActive(false);
        GuidePeople.SetActive(false);
        DialogBox.SetActive(false);
        ClickBtn.gameObject.SetActive(false);
        // Key stays at 6; the msg.step.eight handler removes this overlay.
        guideContent = Instantiate(Resources.Load("NoviceGuidance/StepEight"), Canvas.transform) as GameObject;
    }

    //NoviceGuidance第8步返回结果
    private bool Fisrtstep8Result = true;
    private void step8Result()
    {
        if (Fisrtstep8Result)
        {
            End();
            Fisrtstep8Result = false;
        }
    }

    
    //NoviceGuidance第9步操作
    private bool firstAddCoins = true;
    private void step9()
    {
        if (firstAddCoins)
        {
            // The first corridor coin event reveals the ground coins and elevator miner;
            // msg.step.nine later removes StepNine.
            noviceGuidanceView.groundCoins.SetActive(true);
            noviceGuidanceView.elevatorMiner.SetActive(true);
            guideContent = Instantiate(Resources.Load("NoviceGuidance/StepNine"), Canvas.transform) as GameObject;
            firstAddCoins = false;
        }

        
    }
    
    //NoviceGuidance第9步返回结果
    private bool firstNineResult = true;
    private void step9Result()
    {
        if (firstNineResult)
        {
            End();
            firstNineResult = false;
        }
    }    
    
    //NoviceGuidance第10步操作
    private bool firstSendCar = true;
    
    private void step10()
    {
        if (firstSendCar)
        {
            // The first ground coin event reveals the car and starts it; StepTen is shown on its
            // own message and removed on the car collect message.
            noviceGuidanceView.car.SetActive(true);
            messenger.Post("msg.start.car.move");
            firstSendCar = false;
        }
    }
    
    //NoviceGuidance第10步显示界面
    private bool firstShowStepTen = true;
    private void step10ShowView()
    {
        if (firstShowStepTen)
        {
            guideContent = Instantiate(Resources.Load("NoviceGuidance/StepTen"), Canvas.transform) as GameObject;
            firstShowStepTen = false;
        }
    }
    
    //NoviceGuidance第10步返回结果
    private bool firstTenResult = true;
    private void step10Result()
    {
        if (firstTenResult)
        {
            End();
            firstTenResult = false;
        }
    }

    //NoviceGuidance第11步    
    private bool firstShowStepEleven = true;
    private void step11()
    {
        if (firstShowStepEleven)
        {
            guideContent = Instantiate(Resources.Load("NoviceGuidance/StepEleven"), NoviceGuidance.transform) as GameObject;
            //复制金币图标
            coins = CopyUICanvasGameObject(GameObject.Find("TopTile").transform.GetChild(3).gameObject, NoviceGuidance);
            GuidePeople.SetActive(true);
            GuidePeople.transform.SetAsLastSibling();
            DialogBox.SetActive(true);
            DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "挖出金矿然后出售，第一笔收入已经到账了哟";
            DialogBox.transform.SetAsLastSibling();
            ClickBtn.gameObject.SetActive(true);
            // Sibling order GuidePeople, DialogBox, then ClickBtn leaves ClickBtn topmost; key
            // goes from 6 to 7, so the click runs step12.
            ClickBtn.transform.SetAsLastSibling();
            key++;
            firstShowStepEleven = false;
        }

    }
    
    private void step12()
    {
            // Removes the coin copy from step11; key goes from 7 to 8.
            Destroy(coins);
            End();
            DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "聘请一些合格的管理员，让矿山自动运转起来吧";
            mask.SetActive(true);
            key++;
    }

    //NoviceGuidance第13步    
    private void step13()
    {
            mask.SetActive(false);
            GuidePeople.SetActive(false);
            DialogBox.SetActive(false);
            ClickBtn.gameObject.SetActive(false);
            // Re-activates the manager hidden in step5Result. StepThirteen holds one hint per
            // manager type: child 0 is corridor, 1 is elevator and 2 is car, as used below. Key
            // stays at 8; the stage ends through HideGuideTo.
            manager.SetActive(true);
            noviceGuidanceView.elevatorManager.SetActive(true);
            noviceGuidanceView.carManager.SetActive(true);
            StepThirteen = Instantiate(Resources.Load("NoviceGuidance/StepThirteen"), Canvas.transform) as GameObject;
    }


    //增加管理者
    private void AddManager(int managerType)
    {
        // The literal case 1 selects the corridor manager.
        switch (managerType)
        {
            case ManagerModel.MANAGER_TYPE_CAR:
            {
                AddCarManager();
                break;
            }
            case ManagerModel.MANAGER_TYPE_ELEVATOR:
            {
                AddElevatorManager();
                break;
            }
            case 1:
            {
                AddCorridorManager();
                break;
            }
        }
        
    }

    //添加管理者
    private bool FirstAddCarManager = true;
    private void AddCarManager()
    {
            // Hides the car hint, then re-shows an existing marker or creates one on the first
            // call. After CancelGuideTo destroys the marker, Unity's == reports it as null and the
            // flag is already false, so no new marker is made.
            StepThirteen.transform.GetChild(2).gameObject.SetActive(false);

            if (CarManagerGuideTo != null)
            {
                CarManagerGuideTo.SetActive(true);
                
                // Moving NoviceGuidance to the last sibling draws the tutorial layer above the
                // other children of its parent.
                NoviceGuidance.transform.SetAsLastSibling();
                return;
            }

            if (FirstAddCarManager)
            {
                CarManagerGuideTo = Instantiate(Resources.Load("NoviceGuidance/GuideTo"), NoviceGuidance.transform)as GameObject;
            
                NoviceGuidance.transform.SetAsLastSibling();
                FirstAddCarManager = false;
            }
    }
    
    
    private bool FirstAddElevatorManager = true;
    private void AddElevatorManager()
    {
            // Same pattern as AddCarManager, using the elevator hint at child 1.
            StepThirteen.transform.GetChild(1).gameObject.SetActive(false);

            if (ElevatorManagerGuideTo != null)
            {
                ElevatorManagerGuideTo.SetActive(true);
                
                NoviceGuidance.transform.SetAsLastSibling();
                return;
            }

            if (FirstAddElevatorManager)
            {
                ElevatorManagerGuideTo = Instantiate(Resources.Load("NoviceGuidance/GuideTo"), NoviceGuidance.transform) as GameObject;
                NoviceGuidance.transform.SetAsLastSibling();
                FirstAddElevatorManager = false;
            }
    }

    
    private bool FirstAddCorridorManager = true;
    private void AddCorridorManager()
    {
            // Same pattern as AddCarManager, using the corridor hint at child 0.
            StepThirteen.transform.GetChild(0).gameObject.SetActive(false);

            if (CorridorManagerGuideTo != null)
            {
                CorridorManagerGuideTo.SetActive(true);
                
                NoviceGuidance.transform.SetAsLastSibling();
                return;
            }

            
            if (FirstAddCorridorManager)
            {
                
                CorridorManagerGuideTo = Instantiate(Resources.Load("NoviceGuidance/GuideTo"), NoviceGuidance.transform)as GameObject;
                NoviceGuidance.transform.SetAsLastSibling();
                FirstAddCorridorManager = false;
            }
    }

    
    private  void CancelGuideTo(int dialogType)
    {
        // Destroys the marker for the dialog type and counts it; every matched call counts,
        // repeats included.
        switch (dialogType)
        {
            case DialogFactory.DIALOG_TYPE_CAR:
            {
                Destroy(CarManagerGuideTo);
                passCount++;
                break;
            }
            case DialogFactory.DIALOG_TYPE_ELEVATOR:
            {
                Destroy(ElevatorManagerGuideTo);
                passCount++;
                break;
            }
            case 1:
            {
                Destroy(CorridorManagerGuideTo);
                passCount++;
                break;
            }
        }
    }

    private bool FirstHideGuideTo = true;
    private void HideGuideTo(int dialogType)
    {
        // Restores the hint for the type if its marker still exists; after the stage completes,
        // FirstHideGuideTo makes every later call do nothing.
        if (FirstHideGuideTo)
        {
            switch (dialogType)
            { 
                case DialogFactory.DIALOG_TYPE_CAR:
                {
                    if (CarManagerGuideTo != null)
                    {
                        CarManagerGuideTo.SetActive(false);
                        StepThirteen.transform.GetChild(2).gameObject.SetActive(true);
                    }

                    break;
                }
                case DialogFactory.DIALOG_TYPE_ELEVATOR:
                {
                    if (ElevatorManagerGuideTo != null)
                    {
                        ElevatorManagerGuideTo.SetActive(false);
                        StepThirteen.transform.GetChild(1).gameObject.SetActive(true);
                    }
                    break;
                }
                case 1:
                {
                    if (CorridorManagerGuideTo != null)
                    {
                        CorridorManagerGuideTo.SetActive(false);
                        StepThirteen.transform.GetChild(0).gameObject.SetActive(true);
                    }
                    break;
                }
            }

            // The check runs only on hide messages, so once car, elevator and corridor are each
            // cancelled (passCount 3), the next hide ends stage 13.
            if (passCount == 3)
            {
                step13Result();
                FirstHideGuideTo = false;
            }
        }


    }

    //NoviceGuidance第13步返回结果
    private void step13Result()
    {
        
            // StepThirteen is not guideContent, so End would not remove it; the chain then runs
            // straight through step14 and step15.
            Destroy(StepThirteen);   
            step14();
    }

    private void step14()
    {
        noviceGuidanceView.idleIncome.SetActive(true);
      step15();
    }
    private void step15()
    {
        // Copies the TopTile idle-income display above the mask; key goes from 8 to 9.
        guideContent = Instantiate(Resources.Load("NoviceGuidance/StepFifteen"), NoviceGuidance.transform)as GameObject;
        //复制挂机收益图标
        idleIncome = CopyUICanvasGameObject(GameObject.Find("TopTile").transform.GetChild(1).gameObject, NoviceGuidance);
        GuidePeople.SetActive(true);
        GuidePeople.transform.SetAsLastSibling();
        DialogBox.SetActive(true);
        DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "在你忙碌的时间里，你的矿山也会持续产生收益，记得回来领取哦！";
        DialogBox.transform.SetAsLastSibling();
        ClickBtn.gameObject.SetActive(true);
        ClickBtn.transform.SetAsLastSibling();
        key++;
    }

    //NoviceGuidance第16步
    private void step16()
    {
        // Removes the idle-income copy; key goes from 9 to 10.
        Destroy(idleIncome);
        mask.SetActive(true);
        DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "不同的管理员有不同的技能哦，稍后自己探索吧！";
        ClickBtn.transform.SetAsLastSibling();
        key++;
    }

    //NoviceGuidance第17步
    private void step17()
    {
        DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "持续升级矿层，产量会翻倍。下面尝试把矿层升到5级吧！";
        
        // Posts true on the corridor upgrade button state message; key goes from 10 to 11, so the
        // next click runs step19.
        messenger.Post("msg.corridor.upgradle.button.state",true);
        key++;
    }
    
    //NoviceGuidance第19步
    private void step19()
    {
        // Key stays at 11; corridor result messages finish this stage.
        Hide();
        guideContent = Instantiate(Resources.Load("NoviceGuidance/StepNineteen"), Canvas.transform) as GameObject;
    }
    /// <summary>
    /// Starts at 1 and is incremented before the check, so the fourth corridor result (2, 3, 4, 5)
    /// finishes the stage. Messages count from Start onward, and later values (6 and up) never
    /// trigger it again.
    /// </summary>
    private int count = 1;
    private void step19Result()
    {
        count++;
        if (count == 5)
        {
            End();
            step20();
        }
    }

    //NoviceGuidance第20步
    private void step20()
    {
        noviceGuidanceView.elevatorProfitSpeed.SetActive(true);
        noviceGuidanceView.elevatorProgress.SetActive(true);
        noviceGuidanceView.carProfitSpeed.SetActive(true);
        noviceGuidanceView.carProgress.SetActive(true);
        noviceGuidanceView.miningCoinsBtn.SetActive(true);
        noviceGuidanceView.superCoins.SetActive(true);
        mask.SetActive(true);


        // These displays are placed by world position, so CopyGameObject maps them through
        // Camera.main; the child indices pick the progress and speed objects of the elevator, car
        // and corridor areas.
        elevatorProgress = CopyGameObject(GameObject.Find("GroundWarehourse").transform.GetChild(4).gameObject, NoviceGuidance);
        elevatorSpeed = CopyGameObject(GameObject.Find("GroundWarehourse").transform.GetChild(5).gameObject, NoviceGuidance);
        //电车
        carProgress = CopyGameObject(GameObject.Find("GeneralWarehouse").transform.GetChild(2).gameObject, NoviceGuidance);
        carSpeed = CopyGameObject(GameObject.Find("GeneralWarehouse").transform.GetChild(3).gameObject, NoviceGuidance);
        //矿层
        corridorsProgress = CopyGameObject(GameObject.Find("CorridorsContent(Clone)").transform.GetChild(6).gameObject, NoviceGuidance);
        corridorsSpeed = CopyGameObject(GameObject.Find("CorridorsContent(Clone)").transform.GetChild(7).gameObject, NoviceGuidance);
        


        GuidePeople.SetActive(true);
        GuidePeople.transform.SetAsLastSibling();
        DialogBox.SetActive(true);
        DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "时刻关注你的资产增长，要留意生产和运输的速度匹配哦，这样才会事半功倍哟！";
        DialogBox.transform.SetAsLastSibling();
        ClickBtn.gameObject.SetActive(true);
        ClickBtn.transform.SetAsLastSibling();
        // Key goes from 11 to 12.
        key++;
    }

    //NoviceGuidance第21步
    private void step21()
    {
        // Removes the six copies made in step20; key goes from 12 to 13.
        Destroy(elevatorProgress);
        Destroy(elevatorSpeed);
        Destroy(carProgress);
        Destroy(carSpeed);
        Destroy(corridorsProgress);
        Destroy(corridorsSpeed);
        DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "1000金币即可挖开第二层金矿，地下的宝藏就等着你去探索啦~";
        mask.SetActive(true);
        key++;
    }

    
    
    //NoviceGuidance第22步
    private void step22()
    {
        Hide();
        // StepTwentyTwo is kept outside guideContent, so later mine results remove it through
        // DestroyStepTwentyTwo.
        StepTwentyTwo = Instantiate(Resources.Load("NoviceGuidance/StepTwentyTwo"), Canvas.transform) as GameObject;
        // Marks stage 22 as reached so that step23 accepts its message.
        stepState = true;
    }

    //NoviceGuidance第22步的状态
    private bool stepState;
   
    
    private bool firstStepTwentyThree = true;
    private void step23()
    {
        if (firstStepTwentyThree)
        {
            // msg.step.twentythree is ignored until step22 has run; the first accepted one
            // re-shows the guide and moves key from 13 to 14.
            if (stepState)
            {
                mask.SetActive(true);
                GuidePeople.SetActive(true);
                DialogBox.SetActive(true);
                DialogBox.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "你的员工发现了了不得的东西呢，快打开来看看吧！";
                ClickBtn.gameObject.SetActive(true);
                firstStepTwentyThree = false;
                key++;
            }
        }
    }

    //NoviceGuidance第24步
    private void step24()
    {
        GuidePeople.SetActive(false);
        DialogBox.SetActive(false);
        guideContent = Instantiate(Resources.Load("NoviceGuidance/StepTwentyFour"), NoviceGuidance.transform)as GameObject;
        ClickBtn.transform.SetAsLastSibling();
        // The completion flag is saved before the final click; key goes from 14 to 15.
        PlayerPrefsUtil.SetBool("msg.game.novice.complete", true);
        Debug.Log("unity   新手引导完成");
        key++;
    }

    //NoviceGuidance达成
    private void Achieve()
    {
        // End runs first, so the previous guideContent is destroyed before the next stage replaces
        // the reference; keys without a case only run End.
        End();
        switch (key)
        {
            case 2:
                Step2();
                break;
            case 3:
                Step3();
                break;
            case 4:
                Step4();
                break;
            case 5:
                Step5();
                break;
            case 6:
                Step8();
                break;
            case 7:
                step12();
                break;
            case 8:
                step13();
                break;
            case 9:
                step16();
                break;
            case 10:
                step17();
                break;
            case 11:
                step19();
                break;
            case 12:
                step21();
                break;
            case 13:
                step22();
                break;
            case 14:
                step24();
                break;
            case 15:
                // With key 15 the final click grants 1000 coins and tears everything down.
                TopTitileGameModel.Instance.AddSumCoins(1000);
                Destroy();
                break;
        }
    }

    //END 销毁
    private void End()
    {
        // Destroys only the object referenced by guideContent; StepThirteen, StepTwentyTwo and the
        // HUD copies are destroyed by their own stages.
        Destroy(guideContent);
    }

    //销毁步骤二十二界面
    private void DestroyStepTwentyTwo()
    {
        // firstStep5Result is false once step5Result has run, which stepMineResult ensures before
        // it sets the flag.
        if (!firstStep5Result)
        {
            Destroy(StepTwentyTwo);
            destroyStepTwentyTwo = true;
        }
    }
    
    //NoviceGuidance子项 销毁
    private void Destroy()
    {
        // Reveals the remaining buttons hidden in Init. The Destroy calls with an argument go to
        // UnityEngine.Object.Destroy, not to this method.
        noviceGuidanceView.buttonAscension.SetActive(true);
        noviceGuidanceView.carUpGradeBtn.SetActive(true);
        noviceGuidanceView.elevatorUpGradeBtn.SetActive(true);
        noviceGuidanceView.miningSuperCoinsBtn.SetActive(true);

        Destroy(mask);
        Destroy(GuidePeople);
        Destroy(DialogBox);
        Destroy(ClickBtn);
        // Destroying NoviceGuidance also removes every widget parented under it.
        Destroy(NoviceGuidance);
        Destroy(noviceGuidanceView);
        messenger.Post("msg.util.close.dialog");
    }

    private void Hide()
    {
        // Deactivates the four shared widgets without destroying them, so later stages can reuse
        // them.
        mask.SetActive(false);
        GuidePeople.SetActive(false);
        DialogBox.SetActive(false);
        ClickBtn.gameObject.SetActive(false);
    }



    //复制物体
    private GameObject CopyUICanvasGameObject(GameObject targetObject, GameObject canvas)
    {
        //targetObject 要复制的对象，canvas 要显示的地方
        //将目标对象复制到canvas的子物体
        GameObject uiObject = Instantiate(targetObject, canvas.transform, false);
        //将对象位置设置为目标的world Position
        uiObject.transform.position = targetObject.transform.position;
        //将ui物体设置为最后一个子物体
        uiObject.transform.SetAsLastSibling();
            
        // The caller owns the copy and destroys it when its stage ends.
        return uiObject;

    }

    //复制游戏物体
    private  GameObject CopyGameObject(GameObject targetObject, GameObject canvas)
    {
        //targetObject 要复制的对象，canvas 要显示的地方
        GameObject  uiObject = Instantiate(targetObject, canvas.transform, false);
        // Instantiating with worldPositionStays false keeps the copied local values; SetUIPosition
        // then moves the copy onto the original's screen position.
        SetUIPosition(targetObject, uiObject.transform.GetComponent<RectTransform>());
        uiObject.transform.SetAsLastSibling();
        return uiObject;
    }

    private  void SetUIPosition(GameObject m_3dObject, RectTransform uiObject )
    {
        //将m_3dObject的世界坐标转换为屏幕坐标
        Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, m_3dObject.transform.position);
        // The null camera matches a Screen Space Overlay canvas; if the conversion fails, the copy
        // keeps its anchoredPosition. The parent must have a RectTransform.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(uiObject.parent.GetComponent<RectTransform>(), screenPoint, null, out var localpoint))
        {
            uiObject.anchoredPosition = localpoint;
        
        }
    }
}
