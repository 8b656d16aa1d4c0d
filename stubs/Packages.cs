// Stand-ins for the packages and asset-store libraries the scripts import: Cinemachine's cameras
// (priorities and the brain's choice of the highest, nothing rendered), TextMeshPro's text,
// a small working replacement for Typewriter.TMP_Typewriter, and a placeholder for DG.Tweening.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Cinemachine
{
    public interface ICinemachineCamera
    {
        GameObject VirtualCameraGameObject { get; }
    }

    public class CinemachineComponentBase : MonoBehaviour { }

    public class CinemachineVirtualCamera : MonoBehaviour, ICinemachineCamera
    {
        public int Priority { get; set; } = 10;
        public Transform Follow { get; set; }
        public GameObject VirtualCameraGameObject => gameObject;
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponent<T>();
    }

    public class CinemachineFramingTransposer : CinemachineComponentBase
    {
        public float m_XDamping = 1, m_YDamping = 1;
    }

    public class CinemachineConfiner : MonoBehaviour
    {
        public Collider2D m_BoundingShape2D;
    }

    public class CinemachineBrain : MonoBehaviour
    {
        // The live virtual camera of highest priority.
        public ICinemachineCamera ActiveVirtualCamera =>
            UnityEngine.Object.FindObjectsOfType<CinemachineVirtualCamera>().Where(c => c.enabled).OrderByDescending(c => c.Priority).FirstOrDefault();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text { get; set; } = "";
    }
}

namespace Typewriter
{
    using TMPro;

    // Types its text into the TextMeshProUGUI on the same object at speed characters a second, one frame
    // at a time, and calls onComplete when the whole text shows.
    public class TMP_Typewriter : MonoBehaviour
    {
        string fullText = "";
        float speed, elapsed;
        Action onComplete;
        bool typing;

        TextMeshProUGUI Target => GetComponent<TextMeshProUGUI>();

        public void Play(string text, float speed, Action onComplete)
        {
            fullText = text ?? "";
            this.speed = speed;
            this.onComplete = onComplete;
            elapsed = 0;
            typing = true;
            Target.text = "";
        }

        public void Skip(bool withCallbacks = true)
        {
            if (!typing) return;
            Target.text = fullText;
            Finish(withCallbacks);
        }

        void Update()
        {
            if (!typing) return;
            elapsed += Time.deltaTime;
            int shown = Math.Min(fullText.Length, (int)(elapsed * speed));
            Target.text = fullText.Substring(0, shown);
            if (shown == fullText.Length) Finish(true);
        }

        void Finish(bool withCallbacks)
        {
            typing = false;
            var done = onComplete;
            onComplete = null;
            if (withCallbacks) done?.Invoke();
        }
    }
}

namespace DG.Tweening
{
    // The scripts import DOTween but call nothing of it.
    public static class DOTween { }
}
