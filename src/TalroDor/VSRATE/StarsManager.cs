/*
 * Drives a star rating row: all stars start transparent. Clicking star num makes stars 0 through
 * num opaque and the rest transparent, then raises the static onNewratingEvent with num if it has
 * subscribers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.VSRATE{
	public class StarsManager : MonoBehaviour {

		public delegate void OnNewratingEventHandler(int index);
		public static event OnNewratingEventHandler onNewratingEvent;

		public GameObject[] stars;


		// Use this for initialization
		void Awake () {
			for (int i = 0; i < stars.Length; i++) {
				SetColorAlpha(stars[i], 0f);
			}
		}

		public void OnClicked(int num){
			for (int i = 0; i <= num; i++) {
				SetColorAlpha(stars[i], 1f);
			}

			for(int i = num+1; i < stars.Length; i++){
				SetColorAlpha(stars[i], 0f);
			}

			if(onNewratingEvent != null)
				onNewratingEvent(num);
		}
			
		/// <summary>
		/// Alpha is written back through a copy because Color is a struct.
		/// </summary>
		private void SetColorAlpha(GameObject obj, float alpha){
			Color c = obj.GetComponent <Image>().color;
			c.a = alpha;
			obj.GetComponent<Image>().color = c;
		}

	}
}
