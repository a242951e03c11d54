/*
 * Flings the object along a parabola. Start picks a whole-number launch angle from 10 to 349
 * degrees and a velocity of length Power in that direction. Each physics step adds gravity times
 * the elapsed time to the vertical speed, moves the object by that velocity, and turns it to face
 * its direction of travel.
 */
using UnityEngine;

public class MoveIce : MonoBehaviour {

    Vector3 MoveSpeed;     //移動速度
    float dTime;           //移動時間

    Vector3 currentAngle;  //目前角度
    public float Power = 10;             //力量
    float Angle = 180;     //角度
    public float Gravity = -10;          //重力
    Vector3 gravityPos = Vector3.zero;           //重力坐標

    void Start() {
        //自由拋物運動

        //計算角度
        Angle = Random.Range(10, 350);

        float radian = Angle * Mathf.Deg2Rad;                               //將角度換算成弧度
                                                                            //計算速度
        MoveSpeed = new Vector3(Mathf.Cos(radian) * Power, Mathf.Sin(radian) * Power, 0);
        currentAngle = Vector3.zero;
    }

    void FixedUpdate() {
        //計算重力坐標
        gravityPos.y = Gravity * (dTime += Time.fixedDeltaTime);

        //移動
        transform.position += (MoveSpeed + gravityPos) * Time.fixedDeltaTime;

        //計算角度
        currentAngle.z = Mathf.Atan2(MoveSpeed.y + gravityPos.y, MoveSpeed.x) * Mathf.Rad2Deg;

        //轉向
        transform.eulerAngles = currentAngle;
    }
}
