using UnityEngine;
using System;

/// <summary>
/// Helps to create random numbers. Could be normal or divided again into more oclusive sectors then does 
/// random throwing into those
/// </summary>
namespace Base
{
	public class BaseRandomer
	{
		// array telling if the division was used or not
		protected bool[] used;

		// ordered divisions count
		protected int currentCount;

		// divisions count default
		protected int divs = 4;
		
		// init. pass in the divisions to consider
		public BaseRandomer(int divisions)
		{
			divs = divisions;
			used = new bool[divs];
			Reset();
		}
	
	
		// empty array and start random
		public virtual void Reset()
		{
			currentCount = UnityEngine.Random.Range(0, divs);
			for(int i = 0; i < divs; i++)
				used[i] = false;
		}
	
		// try again untill we get a good throw
		public virtual int GetRandomDivision()
		{
			if(AllUsed())		// start all over
				Reset();
			while(true)
			{
				int ind = UnityEngine.Random.Range(0, divs);
				if(used[ind] == false)
				{
					used[ind] = true;
					return ind;
				}
			}
		}

		// get ordered division
		public virtual int GetOrderedDivision()
		{
			currentCount++;
			if(currentCount == divs)
			{
				currentCount = 0;
			}
			return currentCount;
		}
	
		// checks if all used
		private bool AllUsed()
		{
			for(int i = 0; i < divs; i++)
				if(used[i] == false) 
					return false;
			return true;
		}
	}
}
