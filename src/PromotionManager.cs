/*
 * Creates numbered Info records holding helmet, car, message and video link values, with ids
 * counted separately by each manager instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromotionManager {
	private int _lastId = 0;

	public PromotionManager() {
	}

	public Info CreateInfo() {
		// Pre-increment gives the first Info Id 1, then 2, 3 and so on.
		return new Info(++_lastId);
	}

	public Info GetNextInfo() {
		return null;
	}

	public class Info {
		public int Id {
			get {
				return _id;
			}
		}

		private int _id;

		public int helmet;

		public int car;

		public string localizedMessage;

		public EveryplayVideoLink videoLink;

		internal Info(int id) {
			_id = id;
		}
	}
}
