/*
 * Drags the camera along world y while the left mouse button is held, then lets it drift to a stop
 * after release, clamped between LowestPosY and HighestPosY. Pointer positions are projected onto
 * the z = 0 plane. Messenger events pause all movement while a dialog is open and lower LowestPosY
 * as corridors are added.
 */
using System.Collections.Generic;
using BFF;
using UnityEngine;

internal class CameraMovement : MonoBehaviour
{
    private bool _active;
    private Vector3 lastMouseWorldPosition;
    private Vector3 worldDelta;

    private Plane _groundPlane;

    private bool _mouseLifted;

    private bool _cameraWasMoved;

    private float _floatSpeed;
    [SerializeField] protected float StopSpeed;

    [SerializeField] protected float HighestPosY;
    [SerializeField] protected float LowestPosY;

    [SerializeField] protected Camera Camera;
    private Vector3 worldPoint;

    private void Start()
    {
        _groundPlane = new Plane(Vector3.forward, Vector3.zero);
        _active = true;

        var messanger = GameSceneController.Instance.gameObject.GetContext().Get<BFF.Messenger>();
        messanger.Subscribe("msg.util.open.dialog", DisableHandleMouseEvent);
        messanger.Subscribe("msg.util.close.dialog", EnableHandleMouseEvent);
        messanger.Subscribe<IReadOnlyList<CorridorData>>("msg.corridors.init.view", InitLowestPostY);
        messanger.Subscribe<CorridorData>("msg.corridors.add.corridor", ChangeLowestPosY);
    }

    private void InitLowestPostY(IReadOnlyList<CorridorData> datas)
    {
        // The bound drops once for the whole initial list: 3 corridors move it down by 3 ×
        // CORRIDORS_HEIGHT. Each later addition subtracts one more height, so the bound is
        // cumulative and never reset.
        LowestPosY -= CorridorsFactory.CORRIDORS_HEIGHT * datas.Count;
    }

    private void ChangeLowestPosY(CorridorData msg)
    {
        LowestPosY -= CorridorsFactory.CORRIDORS_HEIGHT;
    }

    private void DisableHandleMouseEvent()
    {
        _active = false;
    }

    private void EnableHandleMouseEvent()
    {
        _active = true;
    }
    // LateUpdate is called after Update each frame
    private void LateUpdate()
    {
        // While a dialog is open nothing here runs, not even the release drift, so the camera
        // freezes where it was.
        if (!_active) { return; }
        //select camera up and down translate
        if (Input.GetMouseButtonDown(0))
        {
            //record mouseButtonDown position
            lastMouseWorldPosition = GetWorldPoint(Input.mousePosition);
            worldDelta = Vector3.zero;
            _mouseLifted = false;
            _cameraWasMoved = false;
        }
        else if (Input.GetMouseButton(0))
        {
            // lastMouseWorldPosition stays at the press point, but the camera has already moved by
            // earlier deltas. The next delta is therefore only the pointer's movement since the
            // previous frame, and translating by its negative keeps the grabbed point under the
            // pointer.
            _mouseLifted = false;
            //computed delta 
            worldDelta = GetWorldPoint(Input.mousePosition) - lastMouseWorldPosition;
            if (worldDelta != Vector3.zero && !_cameraWasMoved)
            {
                _cameraWasMoved = true;
            }
            //camera translate
            transform.Translate(0, -worldDelta.y, 0, Space.World);
            //limit camera position
            StopAtBounds();
        }
        //mouse button up and open inertia style
        else if (Input.GetMouseButtonUp(0))
        {
            _mouseLifted = true;
            _floatSpeed = 1;
        }
        //inertia style
        if (_mouseLifted)
        {
            // Each frame the drift factor is divided by StopSpeed. With StopSpeed 1.25 and a last
            // drag step of 0.2, the camera moves 0.16, 0.128, 0.1024 and so on. It only fades if
            // StopSpeed is above 1, and it keeps shrinking until the next press.
            _floatSpeed /= StopSpeed;
            transform.Translate(0, -worldDelta.y * _floatSpeed, 0, Space.World);
            //limit camera position
            StopAtBounds();
        }
    }
    /// <summary>
    ///  获得鼠标位置的世界位置
    /// </summary>
    /// <param name="screenPoint">鼠标在Screen中的位置</param>
    /// <returns>返回在世界坐标中的位置</returns>
    private Vector3 GetWorldPoint(Vector2 screenPoint)
    {
        //生成一条射线（射线的起点是摄像机的位置，射线终点，屏幕手指点击的位置）
        Ray ray = Camera.ScreenPointToRay(screenPoint);

        //声明一个变量 ，如果射线（a）与平面相交，返回相交的距离，如果不能相交，返回0
        float d;
        _groundPlane.Raycast(ray, out d);
        //返回值 即为射线相交的距离
        worldPoint = ray.GetPoint(d);
        //返回值 即为射线的世界坐标
        return worldPoint;
    }

    private void StopAtBounds()
    {
        var pos = transform.position;
        if (pos.y > HighestPosY)
        {
            pos.y = HighestPosY;
        }
        else if (pos.y < LowestPosY)
        {
            pos.y = LowestPosY;
        }
        transform.position = pos;
    }
}
