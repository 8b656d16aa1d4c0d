/*
 * Saves a PlayerStatus as JSON to a fixed file under Application.dataPath and reads it back. The
 * save button writes a freshly constructed PlayerStatus, and the load button reads the file and
 * logs each field. The Cygnus/status folder must already exist, since StreamWriter does not create
 * directories.
 */
using UnityEngine;
using System.IO;

public class SaveTest : MonoBehaviour
{
    //セーブ
    public void Save(PlayerStatus playerStatus_savedata)
    {
        //セーブする情報を入れられたクラスをJSONに変換
        string json = JsonUtility.ToJson(playerStatus_savedata);
        //dataPath : Unity上でのパス（/Cygnus/status）
        StreamWriter writer = new StreamWriter(Application.dataPath + "/Cygnus/status/playerStatus_savedata.json", false);
        //ファイルに書き込み 
        writer.Write(json);
        //保存終了
        writer.Flush();
        //ファイルを閉じる
        writer.Close();
    }

    //ロード
    public PlayerStatus Load()
    {
        //セーブデータが有るか調べる
        if (File.Exists(Application.dataPath + "/Cygnus/status/playerStatus_savedata.json"))
        {
            //ファイルから読み込み
            string datastr = "";
            // The path must match the one in Save exactly, and the whole file is read before
            // parsing.
            StreamReader reader = new StreamReader(Application.dataPath + "/Cygnus/status/playerStatus_savedata.json");
            datastr = reader.ReadToEnd();
            reader.Close();

            return JsonUtility.FromJson<PlayerStatus>(datastr);
        }
        else
        {
            //セーブデータがなかった時、初期状態で返す
            return new PlayerStatus()
            {
                playerLV = 1,
                playerEXP = 0,
                playerHP = 1,
                playerATK = 0,
                playerDEF = 0,
                playerSPD = 1,
                playerJMP = 1
            };
        }

    }
    public void PushSaveButton()
    {
        // A new PlayerStatus carries the class's field initializers, such as playerLV 1000000 and
        // playerHP 100, not the starting values Load falls back to.
        PlayerStatus playerStatus_savedata = new PlayerStatus();
        Save(playerStatus_savedata);
        return;
    }

    public void PushLoadButton()
    {
        // Without a save file this gives level 1, 0 EXP and 1 HP rather than the class defaults.
        PlayerStatus playerStatus_savedata = Load();
        Debug.Log("LV = " + playerStatus_savedata.playerLV);
        Debug.Log("EXP = " + playerStatus_savedata.playerEXP);
        Debug.Log("HP = " + playerStatus_savedata.playerHP);
        Debug.Log("ATK = " + playerStatus_savedata.playerATK);
        Debug.Log("DEF = " + playerStatus_savedata.playerDEF);
        Debug.Log("SPD = " + playerStatus_savedata.playerSPD);
        Debug.Log("JMP = " + playerStatus_savedata.playerJMP);
        return;
    }

}
