using UnityEngine;
using UnityEngine.UI;

public class StatusWindowScript : MonoBehaviour
{
    [SerializeField]
    private Text HPText;// HP表示のためついなるオブジェクト
    [SerializeField]
    private Text MPText;// MP表示のためついなるオブジェクト
    [SerializeField]
    private PlayerStatusManager playerStatusManager;// プレイヤーのステータスを見るため

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Reads PlayerStatusManager, a different type from the StatusManager used by the HP bar.
        HPText.text = "HP : " + playerStatusManager.GetStatus("nowhp").ToString();
        MPText.text = "MP : " + playerStatusManager.GetStatus("nowmp").ToString();
    }
}
