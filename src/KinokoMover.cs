/*
 * Walks a parent object along waypoint transforms supplied by a navigation component. It turns the
 * object to face each point and eases its local position there, switching between "walk" and
 * "stop1" animations. When enabled, and unless fixedOuji is set, it places the object once at a
 * random position and starts a coroutine. That coroutine walks the whole route and then starts
 * itself again, so movement loops until OnDisable clears _canMove.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キノコ隊長移動
/// </summary>
public class KinokoMover : MonoBehaviour {

    [SerializeField] private KinokoFoolNavigation _kinokoNavi = null;
    [SerializeField] private Transform _tran_baseInit = null;

    public GameObject _go_parent;
    public GameObject _go_cursorPosition;
    public Animator animator_ouji;
    /// <summary>
    /// 最終ターゲット座標
    /// </summary>
    Vector3 _posTarget;
    
    /// <summary>
    /// 王冠番号
    /// </summary>
    public int OujiIndex = 0;
    /// <summary>
    /// 固定王冠
    /// </summary>
    public bool fixedOuji;


    /// <summary>
    /// Cleared by OnDisable; the walking loop checks it every frame and ends the coroutine as soon
    /// as it is false.
    /// </summary>
    bool _canMove = false;

    /// <summary>
    /// Set once the random start position has been applied, so re-enabling resumes from wherever
    /// the object stopped.
    /// </summary>
    bool _initPos;
    Quaternion _rotInit;
    Quaternion _rotParent;


    void Start()
    {
    }


	void Update()
    {
    }
    /// <summary>
    /// 初期座標設定
    /// </summary>
    public void SetStartPos()
    {
        // Objects with fixedOuji set are never repositioned here.
        if (!_initPos && !fixedOuji)
        {
            if (_tran_baseInit != null)
            {
                _rotInit = _tran_baseInit.localRotation;
            }

            _kinokoNavi.SetupList();
            _go_parent.transform.localPosition = _kinokoNavi.GetRandomPos();
            _initPos = true;
        }
    }
    void OnEnable()
    {   
        if (!fixedOuji)
        {
            _canMove = true;
            SetStartPos();
            StartCoroutine(StartMove());
            if (animator_ouji != null)
            {
                animator_ouji.Play("walk");
            }
        }
    }
    void OnDisable()
    {
        _canMove = false;
    }
    /// <summary>
    /// 座標初期化
    /// </summary>
    public void InitPos()
    {
        if (!fixedOuji)
        {
            _rotParent = _go_parent.transform.localRotation;
        }
    }
    public void SetPos(Vector3 pos, Quaternion rot)
    {
        _go_parent.transform.localPosition = pos;
        _go_parent.transform.rotation = rot;
    }

    /// <summary>
    /// 移動開始
    /// </summary>
    /// <returns></returns>
    IEnumerator StartMove()
    {
        if (_canMove)
        {
            // The great-grandparent's up axis serves as the upright reference for every turn.
            Transform tOneself = _go_parent.transform.parent.parent.parent;
            List<Transform> getLst = _kinokoNavi.GetNaveRoot(_go_parent.transform);
            // Picked once per pass, and t advances by deltaTime times this value, so each leg
            // takes about 1/moveSpeed seconds; 0.5 gives about 2 seconds.
            float moveSpeed = Random.Range(0.2f, 0.8f);

            while (animator_ouji == null)
            {
                yield return null;
            }

            foreach (var m in getLst)
            {
                Vector3 pos = _go_parent.transform.localPosition;
                Vector3 posDir = _go_parent.transform.localPosition;
                Vector3 posOr = m.localPosition;
                // Copying the target's y makes the facing direction horizontal in local space,
                // ignoring any height difference.
                posDir.y = posOr.y;
                Vector3 vecDir = m.localPosition - posDir;
                Quaternion rotTarget = Quaternion.identity;
                if (vecDir != Vector3.zero)
                {   //ターゲット方向へ向く
                    rotTarget = Quaternion.LookRotation(vecDir, Vector3.up);
                }
                else
                {   //完全に同じ座標の場合ランダム方向へ
                    // With no horizontal offset there is no direction to face, so a random turn
                    // about the reference up axis is used instead.
                    rotTarget = Quaternion.AngleAxis(Random.Range(0, 180f), tOneself.up);
                }
                float t = 0f;
                // The target rotation is applied and then tilted so the object's up matches the
                // reference up. The resulting local rotation is recorded and the old rotation
                // restored, so the turn happens gradually in the loop below.
                Quaternion rotParent = _go_parent.transform.rotation;
                _go_parent.transform.localRotation = rotTarget;
                _go_parent.transform.rotation =
                    Quaternion.FromToRotation(_go_parent.transform.up, tOneself.up)
                    * _go_parent.transform.rotation;
                Quaternion rotTargetFix = _go_parent.transform.localRotation;
                _go_parent.transform.rotation = rotParent;
                float getDist = Vector3.Distance(pos, _go_parent.transform.localPosition);

                bool isChangeAnim = false;

                // A speed of 0.3 with no distance is clamped up to 0.4.
                animator_ouji.speed = Mathf.Clamp(moveSpeed + (getDist * 10f), 0.4f, 10f);
                animator_ouji.Play("stop1", 0, 0f);

                // "stop1" shows for one frame before "walk" restarts from its beginning.
                yield return null;

                animator_ouji.Play("walk", 0, 0f);
                while (t < 1f)
                {
                    // Each frame covers 10% of the remaining angle, so the turn speed depends on
                    // the frame rate.
                    _go_parent.transform.localRotation
                        = Quaternion.Lerp(
                            _go_parent.transform.localRotation,
                            rotTargetFix,
                            0.1f
                            );

                    if (!_canMove)
                    {
                        yield break;
                    }
                    yield return null;

                    t += Time.deltaTime * moveSpeed;
                    float tResult = MyGame.MyUtility.EasingInOutF(MyGame.MyUtility.EasingType.Sinusoidal, t, 0f, 1f, 1f);
                    if (animator_ouji != null && !isChangeAnim && _canMove)
                    {
                        // Animation slows as eased progress rises; at tResult 0.5 the speed is
                        // 0.7.
                        animator_ouji.speed = Mathf.Clamp((1.2f - tResult), 0f, 1f);
                        // After this the speed is no longer adjusted for the rest of the leg.
                        if (t >= 0.95f)
                        {
                            animator_ouji.Play("stop1", 0, 0f);
                            isChangeAnim = true;
                        }
                    }

                    _go_parent.transform.localPosition
                        = Vector3.Lerp(pos, m.localPosition, tResult);
                }

                // Snaps to the exact final facing, which the partial lerp never reaches.
                _go_parent.transform.localRotation = rotTargetFix;
            }

            // The next pass fetches a fresh route and speed.
            StartCoroutine(StartMove());
        }
    }

    /// <summary>
    /// ターゲットまでの角度を取る(Degree)
    /// 時計回り(右回り)0～360度 反時計回り(左回り)0～-360度
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="x2"></param>
    /// <param name="y2"></param>
    /// <returns></returns>
    protected float GetRadian(float x, float y, float x2, float y2)
    {
        // Gives degrees from the +x axis toward (x2, y2) in the range -180 to 180; (0,0) to (0,1)
        // gives 90.
        float radian = Mathf.Atan2(y2 - y, x2 - x);
        float angle = radian * Mathf.Rad2Deg;

        return angle;
    }
}
