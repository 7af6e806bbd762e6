using UnityEngine;
using UnityEngine.UI;

namespace Base
{
	public class BaseScoreLabelUI : BaseMonoBehaviour
	{
		// to use time or unscaled time on the scoring count
		public bool useScaledTime = false;	

		// score to show
		public int score = 0;

		// the showing score
		protected int showScore = 0;

		// text component
		protected Text text;

		// how much to add per delta time
		public int step = 1000;	

		protected virtual void Awake()
		{
			this.text = this.GetComponent<Text>();
		}

		// update text bassed on the score it has
		protected virtual void Update()
		{
			if(score != showScore)
			{
				showScore = Mathf.RoundToInt(Mathf.MoveTowards(showScore , score , step* (useScaledTime?Time.deltaTime:Time.unscaledDeltaTime)));
				text.text = showScore.ToString();
			}
		}
	}
}
