/*
 * Shows damage feedback for the player. On the first frame that PlayerController.IsAttacked is
 * true, every collected child SpriteRenderer switches to a flash material and a particle effect is
 * spawned under this object. Once IsAttacked turns false, each renderer gets back the material it
 * had at Start. Start fills the two lists side by side, so saved material i belongs to renderer i.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerEffectController : MonoBehaviour //プレイヤーエフェクト操作用スクリプト
{
    //　塗りつぶしマテリアルを宣言(エディター上でセットする必要がある)
    [SerializeField] private Material flashMaterial;
    //　パーティクルを宣言(エディター上でセットする必要がある)
    [SerializeField] private ParticleSystem _attackedParticle;
    [SerializeField] Vector3 AttackedSpawnOffset;
    //　小要素リスト
    List<SpriteRenderer> childRenderers = new List<SpriteRenderer>();
    //　マテリアル保存用リスト
    List<Material> originalMaterials = new List<Material>();

    private PlayerController _pc;
    //　被ダメージ時フラグ、マテリアル変更用フラグ
    private bool IsAttacked, IsChangedMaterial;

    //　初期化
    void Start()
    {
        // Only direct children are scanned, so deeper descendants keep their own materials.
        foreach (Transform child in transform)
        {
            //　子要素ごとにマテリアルを取得してリスト化
            SpriteRenderer childRenderer = child.GetComponent<SpriteRenderer>();
            //スプライト要素以外を取得したときの例外処理
            if (childRenderer)
            {
                childRenderers.Add(childRenderer);

                // Reading material returns the renderer's own instance, and that instance is what
                // the restore step puts back.
                originalMaterials.Add(childRenderer.material);
            }
        }
        _pc = GetComponent<PlayerController>();
    }
    
    void Update()
    {
       Attacked();
    }

    private void Attacked()
    {
        IsAttacked = _pc.IsAttacked;
        //　攻撃を受けた時
        if (!IsChangedMaterial && IsAttacked)
        {
            Debug.Log("マテリアル変更開始");
            // The flag makes the swap and the particle spawn happen once per hit, not on every
            // frame that IsAttacked stays true.
            IsChangedMaterial = true;
            // The particle is parented to this transform, so AttackedSpawnOffset is a local
            // position and the effect moves with the player.
            var effect = Instantiate(_attackedParticle, transform);
            effect.transform.localPosition = AttackedSpawnOffset;
            effect.Play();
            
            for(int i = 0; i <= childRenderers.Count - 1; i++)
            {
                //　子要素全てのマテリアルを書き換え(塗りつぶしバージョンに変更)
                childRenderers[i].material = flashMaterial;
            }
        }

        //　ダメージ後フラグがOFFの時
        if(IsChangedMaterial && !IsAttacked)
        {
            //　子要素全てのマテリアルを書き換え(保存したマテリアルに戻す)
            for(int i = 0; i <= childRenderers.Count - 1; i++)
            { 
                childRenderers[i].material = originalMaterials[i];
            }

            IsChangedMaterial = false;
            Debug.Log("マテリアル変更終了");
        }
    } 
}
