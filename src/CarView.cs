/*
 * Inspector-wired references to the car object and its UI widgets. CarViewModel finds them on the
 * GameObject named "Car" and drives them.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CarView : MonoBehaviour
{
    public GameObject Car;

    //进度条
    public Image progress;

    //升级按钮
    public Button upgrade;

    //需要多少金币才可以升级
    public TextMeshProUGUI needCoin;

    //等级
    public TextMeshProUGUI grade;

    //速度
    public TextMeshProUGUI carSpeed;

    //金币
    public GameObject coin;

    //车厢升级进度条
    public Slider cashProgressBar;

}
