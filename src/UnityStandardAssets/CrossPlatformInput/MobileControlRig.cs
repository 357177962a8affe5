using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>
    /// Also runs in the editor, so child controls are shown while editing.
    /// </summary>
    [ExecuteInEditMode]
	public class MobileControlRig : MonoBehaviour
	{

		// Use this for initialization
		void OnEnable()
		{
            CheckEnableControlRig();
        }

        void Start()
        {
            // This is a simple test to check whether there is an event system in the scene already..
            var standaloneInputModule = FindObjectOfType<EventSystem>();
            // Adds an EventSystem only when the scene has none, since without one the joystick
            // gets no pointer events.
            if (standaloneInputModule == null)
            {
                // it's all ok, just add our one
                var eventSystem = new GameObject("EventSystem");
                eventSystem.AddComponent<EventSystem>();
                eventSystem.AddComponent<StandaloneInputModule>();

            }
        }

        private void CheckEnableControlRig()
        {
            EnableControlRig(true);
        }

        private void EnableControlRig(bool enabled)
        {
            // Activates every direct child whenever this object is enabled.
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(enabled);
            }
        }

    }
}
