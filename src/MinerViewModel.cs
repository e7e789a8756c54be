/*
 * Animates one miner through a repeating cycle: walk out, pause, dig, walk back, then post a
 * message asking for coins. Each stage is a DOTween tween whose OnComplete starts the next one.
 * Each tween is built on first use with auto-kill off and restarted on later cycles. Move and
 * accelerate messages are filtered by this miner's floor and id, and the stored velocity sets the
 * tween time scales and the animator speed.
 */
using BFF;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MinerViewModel : AbstractViewModel
{
    /// <summary>
    /// Values written to the animator's integer parameter under this name, one per stage of the
    /// cycle.
    /// </summary>
    public const string MINER_ANIMATOR_SIGN = "Miner";
    public const float MINER_DELAY_TIME = 0.3f;
    public const int STATUS_STAND = 1;
    public const int STATUS_GO = 2;
    public const int STATUS_COHESION1 = 3;
    public const int STATUS_DIG = 4;
    public const int STATUS_COHESION2 = 5;
    public const int STATUS_BACK = 6;
    const float endPositionX = 2f;
    public const float ANIMATOR_DEFAULT_SPEED = 1.5f;
    public const float DIG_TIME = 1.5f;
    public const float MOVE_COHESION = 1.15333333333333f;
    public const float MOVE_TIME = 1.5f;


    /// <summary>
    /// Captured in Setup before any tween runs; the return walk goes back to this x.
    /// </summary>
    Vector3 initialPosition;
    Animator animator;
    float velocity = 1;
    int minerId;
    Tween tweenGo;
    Tween tweenBack;
    Tween tweenDig;
    Tween tweenCohesion;
    bool isRunning = false;
    int floor;

    protected override void Setup()
    {
        messenger.Subscribe<IntAndInt>("msg.corridors.miner.move", Go);
        messenger.Subscribe<IntAndFloat>("msg.manager.accelerate1", Accelerate);
        initialPosition = transform.localPosition;
        animator = gameObject.GetComponent<Animator>();
    }

    /// <summary>
    /// Raises the sprite's sorting order by 5 − id: miner 1 gets +4 and miner 5 gets 0, so lower
    /// ids draw on top.
    /// </summary>
    public void SetFloorAndMinerId(int floor ,int id) {
        this.floor = floor;
        minerId = id;
        SpriteRenderer render = gameObject.GetComponent<SpriteRenderer>();
        render.sortingOrder += 5 - minerId;
    }

    protected override void OnStart()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(OnMinerClick);
    }

    /// <summary>
    /// The velocity is stored for tweens not yet created, and applied at once to those that exist.
    /// </summary>
    private void Accelerate(IntAndFloat msg)
    {
        if (msg.Data1 != floor)
            return;
        velocity = msg.Data2;
        SetAnimatorSpeed(msg.Data2);
    }

    /// <summary>
    /// Animator speed comes from the stored velocity, not the argument: velocity 3 gives 3 × 1.5 =
    /// 4.5.
    /// </summary>
    private void SetAnimatorSpeed(float timeScale)
    {
        if (tweenGo != null)
            tweenGo.timeScale = timeScale;
        if (tweenBack != null)
            tweenBack.timeScale = timeScale;
        if (tweenDig != null)
            tweenDig.timeScale = timeScale;
        if (tweenCohesion != null)
            tweenCohesion.timeScale = timeScale;
        animator.speed = velocity*ANIMATOR_DEFAULT_SPEED;
    }

    private void OnMinerClick()
    {
        messenger.Post("msg.miner.click", new IntAndInt(floor, minerId));
        messenger.Post("msg.step.eight");
    }

    private void Stand()
    {
        animator.SetInteger(MINER_ANIMATOR_SIGN, STATUS_STAND);
    }

    /// <summary>
    /// Only a message naming this floor and miner id starts the walk; later cycles restart the kept
    /// tween.
    /// </summary>
    private void Go(IntAndInt msg)
    {
        if (msg == null || msg.Data1 != floor || msg.Data2 != minerId )
            return;
        animator.SetInteger(MINER_ANIMATOR_SIGN, STATUS_GO);

        if (tweenGo == null)
        {
            // The target x is 2 plus this miner's offset: miner 1 walks to 1.6.
            tweenGo = transform.DOLocalMoveX(endPositionX + MinerFactory.POS_OFFSET[minerId - 1], MOVE_TIME);
            tweenGo.SetEase(Ease.Linear);
            tweenGo.OnComplete(Cohesion);
            tweenGo.OnUpdate(UpdateStatus);
            // Auto-kill is off so the finished tween stays valid for Restart.
            tweenGo.SetAutoKill(false);
            tweenGo.timeScale = velocity;
        }
        else
        {
            tweenGo.Restart();
        }
    }

    /// <summary>
    /// Runs every frame of the outward walk. If the return walk is still playing, it is completed,
    /// which snaps back to the start and fires End, and the outward walk restarts from there. The
    /// GO state is then set again, because End has just set STAND.
    /// </summary>
    private void UpdateStatus()
    {
        if(tweenBack != null && tweenBack.IsPlaying())
        {
            tweenBack.Complete();
            tweenGo.Restart();
        }
        if (animator.GetInteger(MINER_ANIMATOR_SIGN) != STATUS_GO)
            animator.SetInteger(MINER_ANIMATOR_SIGN, STATUS_GO);
    }

    /// <summary>
    /// The scale tween serves as a timer: it lasts MOVE_COHESION seconds at the current time scale,
    /// then starts Dig.
    /// </summary>
    private void Cohesion()
    {
        animator.SetInteger(MINER_ANIMATOR_SIGN, STATUS_COHESION1);
        if ( tweenCohesion == null)
        {
            tweenCohesion = transform.DOScale(1f, MOVE_COHESION);
            tweenCohesion.SetEase(Ease.Linear );
            tweenCohesion.SetAutoKill(false);
            tweenCohesion.timeScale = velocity;
            tweenCohesion.OnComplete(Dig);
        }
        else
        {
            tweenCohesion.Restart();
        }
        
    }

    /// <summary>
    /// Another timing tween: DIG_TIME seconds at the current time scale, then the return walk.
    /// </summary>
    private void Dig()
    {
        animator.SetInteger(MINER_ANIMATOR_SIGN, STATUS_DIG);
        if (tweenDig == null)
        {
            tweenDig = transform.DOScale(1f, DIG_TIME);
            tweenDig.SetEase(Ease.Linear);
            tweenDig.SetAutoKill(false);
            tweenDig.timeScale = velocity;
            tweenDig.OnComplete(Back);
        }
        else
        {
            tweenDig.Restart();
        }
        
    }
    /// <summary>
    /// The step message is posted every time digging ends, before the walk back starts.
    /// </summary>
    private void Back()
    {
        messenger.Post("msg.step.twentythree");
        animator.SetInteger(MINER_ANIMATOR_SIGN, STATUS_BACK);
        if (tweenBack == null)
        {
            tweenBack = transform.DOLocalMoveX(initialPosition.x, MOVE_TIME);
            tweenBack.SetEase(Ease.Linear);
            tweenBack.OnComplete(End);
            tweenBack.SetAutoKill(false);
            tweenBack.timeScale = velocity;
        }
        else
        {
            tweenBack.Restart();
        }
        
    }

    /// <summary>
    /// Finishes a cycle: the miner stands and a coin request is posted without arguments.
    /// </summary>
    private void End()
    {
        Stand();
        messenger.Post("msg.corridors.add.coins");
    }
}
