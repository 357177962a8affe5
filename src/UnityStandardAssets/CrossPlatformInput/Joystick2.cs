/*
 * Turns drags on a UI element into a horizontal virtual axis for CrossPlatformInputManager.
 * Enabling the component registers the axes and disabling it removes them. Pressing records the
 * touch origin and shows a marker, dragging moves the marker along X within MovementRange, and
 * releasing hides it and zeroes the axes. Instead of a proportional value, a drag sets the axis to
 * 1 or -1 whenever the finger moves more than joysticSenstivity pixels from the last switching
 * point.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.CrossPlatformInput
{
	public class Joystick2 : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
	{
        public GameObject pointImage;

		public enum AxisOption
		{
			Both,
			OnlyHorizontal,
			OnlyVertical
		}

        /// <summary>
        /// Offset at the last switch, in pixels from the touch origin; UpdateVirtualAxes2 compares
        /// new offsets against it.
        /// </summary>
        private float oldx;
        private float tmpoldx;
        private int MovementRange;

        private Vector3 m_StartPos;
		private bool m_UseX; 
		private bool m_UseY;
		private CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis; 
		private CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis;
		/// <summary>
		/// Private and fixed at OnlyHorizontal, so m_UseY is false and only the Horizontal axis is
		/// created.
		/// </summary>
		private AxisOption axesToUse = AxisOption.OnlyHorizontal;
        private String horizontalAxisName = "Horizontal";
        private String verticalAxisName = "Vertical";
        private float joysticSenstivity = 18;

		void OnEnable()
		{
			CreateVirtualAxes();
		}

		void OnDisable()
		{
			if (m_UseX)
			{
				// The m_UseX and m_UseY flags set in CreateVirtualAxes decide which registered
				// axes are removed.
				m_HorizontalVirtualAxis.Remove();
			}
			if (m_UseY)
			{
				m_VerticalVirtualAxis.Remove();
			}
		}

        void Start()
        {
            // rect.x is the left edge relative to the pivot, so with a centred pivot its negation
            // is half the width. For a width of 400, rect.x is -200, halfWidth is 200 and
            // MovementRange is 100 pixels.
            int halfWidth = -((int)gameObject.GetComponent<RectTransform>().rect.x);
            MovementRange = ((int)(halfWidth - halfWidth*0.5));  
        }

		void CreateVirtualAxes()
		{
			// set axes to use
			m_UseX = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal);
			m_UseY = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical);

			// create new axes based on axes to use
			if (m_UseX) {
                m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis (horizontalAxisName);
				CrossPlatformInputManager.RegisterVirtualAxis (m_HorizontalVirtualAxis);
			}
			if (m_UseY) {
                m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis (verticalAxisName);
				CrossPlatformInputManager.RegisterVirtualAxis (m_VerticalVirtualAxis);
			}
		}


		public void OnDrag(PointerEventData data)
		{
            readJoystick(data);
		}


		public void OnPointerDown(PointerEventData data)
		{
            // Each touch sets a new origin, so dragging is measured from where the finger lands,
            // and so is the reference for a flip.
            m_StartPos = new Vector3(data.position.x, data.position.y ,0);
            // Resetting to 0 means the first switch needs a drag past the sensitivity from the
            // touch point itself.
            oldx = 0;

            Vector3 worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(data.position.x, data.position.y, 0));
            pointImage.transform.position = new Vector3(worldPoint.x, worldPoint.y, 0);
            pointImage.GetComponent<Image>().enabled = true;
        }

		public void OnPointerUp(PointerEventData data)
		{
            pointImage.GetComponent<Image>().enabled = false;
            UpdateVirtualAxes(Vector3.zero);
		}


		void UpdateVirtualAxes(Vector3 value)
		{
			var delta = value;
			// Scales a pixel offset to about -1..1; its only caller passes zero, which resets the
			// axes.
			delta /= MovementRange;
            if (m_UseX)
			{
				m_HorizontalVirtualAxis.Update (delta.x);
			}
			if (m_UseY)
			{
				m_VerticalVirtualAxis.Update (delta.y);
			}
		}

        private void readJoystick(PointerEventData data)
        {
            Vector3 newPos = Vector3.zero;

            if (m_UseX)
            {
                int delta = (int)(data.position.x - m_StartPos.x);
                // With MovementRange 100, a drag 150 px right gives 100.
                delta = Mathf.Clamp(delta, - MovementRange, MovementRange);
                newPos.x = delta;
            }

            if (m_UseY)
            {
                int delta = (int)(data.position.y - m_StartPos.y);
                delta = Mathf.Clamp(delta, - MovementRange, MovementRange);
                newPos.y = delta;
            }

            // The axis is only ever driven to 1 or -1 here and never to values between.
            UpdateVirtualAxes2(newPos.x);

            // The marker follows only the clamped X offset; its Y stays at the touch origin.
            Vector3 worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(m_StartPos.x + newPos.x, m_StartPos.y, m_StartPos.z + newPos.z));
            pointImage.transform.position = new Vector3(worldPoint.x, worldPoint.y, 0);
        }

        void UpdateVirtualAxes2(float offsetX)
        {
            // With sensitivity 18: from oldx 0, an offset of 20 sets 1 and oldx 20; moving back to
            // 5 (-15) changes nothing; 0 (-20) sets -1. Because offsets are clamped, dragging past
            // MovementRange cannot trigger another switch.
            if ((offsetX - oldx) > joysticSenstivity)
            {
                m_HorizontalVirtualAxis.Update(1);
                oldx = offsetX;
            }
            else if ((offsetX - oldx) < -joysticSenstivity)
            {
                m_HorizontalVirtualAxis.Update(-1);
                oldx = offsetX;
            }
            
        }

    }
}
