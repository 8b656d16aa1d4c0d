/*
 * Keeps a character's numeric stats and text stats in string-keyed dictionaries, seeded at Start
 * from the inspector fields. Every numeric write goes through AddStatus or SetStatus, which clamp
 * current HP and MP to between zero and their maximums and keep every other stat at zero or above.
 * Attacked turns attack minus defense into HP loss. FixedUpdate only ever sets the killed flag,
 * and clearing it is left to SetIsKilled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StatusManager : MonoBehaviour
{
    [SerializeField]
    private float lv = 1;
    [SerializeField]
    private float exp;
    [SerializeField]
    private float maxhp = 500;
    [SerializeField]
    private float nowhp = 500;
    [SerializeField]
    private float maxmp = 1;
    [SerializeField]
    private float nowmp = 1;
    [SerializeField]
    private float atk = 100;
    [SerializeField]
    private float def = 100;
    [SerializeField]
    private float spd = 5;
    [SerializeField]
    private float jmp = 15;
    /// <summary>
    /// An unknown name throws KeyNotFoundException in GetStatus and AddStatus, while SetStatus adds
    /// it as a new key.
    /// </summary>
    protected Dictionary<string, float> status = new Dictionary<string, float>()
    {
        { "lv",0 },
        { "exp",0 },
        { "maxhp",0 },
        { "nowhp",0 },
        { "maxmp",0 },
        { "nowmp",0 },
        { "atk",0 },
        { "def",0 },
        { "spd",0 },
        { "jmp",0 } };       //パラメータ

    protected bool iskilled;
    protected Dictionary<string, string> tstatus = new Dictionary<string, string>()
    {
        { "name","player" },
        { "status","none" }
    };       //パラメータ(text)

    // Start is called before the first frame update
    void Start()
    {
        SetStatus("lv",lv);
        SetStatus("exp",exp);
        // maxhp must be stored before nowhp, and maxmp before nowmp, because those branches clamp
        // against the stored maximum; while the seed of 0 is still there, a nowhp of 500 would be
        // clamped to 0.
        SetStatus("maxhp",maxhp);
        SetStatus("nowhp",nowhp);
        SetStatus("maxmp",maxmp);
        SetStatus("nowmp",nowmp);
        SetStatus("atk",atk);
        SetStatus("def",def);
        SetStatus("spd",spd);
        SetStatus("jmp",jmp);
        Threshold();
    }

    void FixedUpdate()
    {
        // HP is clamped at zero, so this fires once HP reaches exactly zero; with maxhp at zero
        // the character counts as killed from the first physics step.
        if (status["nowhp"] <= 0)
        {
            iskilled = true;
        }
    }
    public bool IsKilled()
    {
        return iskilled;
    }
    public void SetIsKilled(bool flag)
    {
        iskilled = flag;
    }

    protected void Threshold()
    {
        status["nowhp"] = Mathf.Clamp(status["nowhp"], 0, status["maxhp"]);
        status["nowmp"] = Mathf.Clamp(status["nowmp"], 0, status["maxmp"]);
    }

    //パラメ―タ変更（加算）
    public void AddStatus(string parameter, float value)
    {
        // Example: nowhp 480 with maxhp 500 and value +50 gives 530, clamped to 500; value -600
        // gives 0.
        if (parameter == "nowhp")
        {
            status["nowhp"] = Mathf.Clamp(status["nowhp"] + value, 0, status["maxhp"]);
        }
        else if (parameter == "nowmp")
        {
            status["nowmp"] = Mathf.Clamp(status["nowmp"] + value, 0, status["maxmp"]);
        }
        else
        {
            status[parameter] = Math.Max(status[parameter] + value, 0);
        }
    }
    //パラメ―タ変更（変更）
    public void SetStatus(string parameter, float value)
    {
        if (parameter == "nowhp")
        {
            status["nowhp"] = Mathf.Clamp(value, 0, status["maxhp"]);
        }
        else if (parameter == "nowmp")
        {
            status["nowmp"] = Mathf.Clamp(value, 0, status["maxmp"]);
        }
        else
        {
            status[parameter] = Math.Max(value, 0);
        }
    }
    //パラメ―タ変更(text)
    public void SetStatus(string parameter, string value)
    {
        tstatus[parameter] = value;
    }

    //パラメータ参照用
    public float GetStatus(string parameter)
    {
        return status[parameter];
    }
    //パラメータ参照用(text)
    public string tGetStatus(string parameter)
    {
        return tstatus[parameter];
    }

    //atk,def,種別付与用
    public float Attacked(float attack, List<string> par)
    {
        float damage;
        // Flat subtraction, e.g. attack 150 against def 100 removes 50 HP; at or below defense no
        // HP is lost, but the zero or negative difference is still returned.
        damage = attack - status["def"];
        if (damage > 0) {
            AddStatus("nowhp", -damage);
        }
        Debug.Log(this.gameObject.name + " nowhp:" + status["nowhp"]);
        return damage;
    }

    public void Healed(float addhp, float addmp)
    {
        // Both go through AddStatus, so healing stops at maxhp and maxmp.
        AddStatus("nowhp", +addhp);
        AddStatus("nowmp", +addmp);
    }
}
