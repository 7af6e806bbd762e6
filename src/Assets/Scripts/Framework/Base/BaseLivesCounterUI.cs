using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Base
{
	public class BaseLivesCounterUI : BaseMonoBehaviour
	{
		public Sprite activeLife;
		public Sprite inactiveLife;
		public List<Image> lifeImages;

		// lives private int that's publicly accessed that sets it to privateInt and UpdateLives
		protected int _currentLives = 3;
		public int currentLives
		{
			get {return _currentLives;}
			set {_currentLives = value; UpdateLives();}
		}
		
		// init
		protected virtual void Start()
		{
			UpdateLives();
		}

		protected virtual void UpdateLives()
		{
			for(int i = 0; i < lifeImages.Count; i++)
			{
				if(i < currentLives)
					lifeImages[i].sprite = activeLife;
				else
					lifeImages[i].sprite = inactiveLife;
			}
		}
	}
}
