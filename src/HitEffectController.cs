/*
 * Spawns hit-effect prefabs at a given point. The rotated overload places one prefab with the
 * given rotation. The other places it unrotated and, if _randomhit is assigned, adds that prefab
 * at a random Z angle.
 */
using UnityEngine;

public class HitEffectController : MonoBehaviour
{
    [SerializeField] private GameObject _hit;
    [SerializeField] private GameObject _randomhit;


    public void HitEffectGenerate(Vector3 _instantiate_coordinate)
    {
        Debug.Log("HitEffectGenerate");
        Instantiate(_hit, _instantiate_coordinate, Quaternion.identity);
        if(_randomhit!=null)
        {
            // With int arguments the upper bound is exclusive, so the angle is a whole number of
            // degrees from 0 to 359.
            float offset = Random.Range(0, 360);
            Instantiate(_randomhit, _instantiate_coordinate, Quaternion.Euler(0, 0, offset));
        }

    }

    public void HitEffectGenerate(Vector3 _instantiate_coordinate, Quaternion _instantiate_rotation)
    {
        Instantiate(_hit, _instantiate_coordinate, _instantiate_rotation);

    }
}
