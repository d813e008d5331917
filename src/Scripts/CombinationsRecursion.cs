/*
 * Collects every ordering of a string's characters. Set InputSet to the array that MakeCharArray
 * returns, because that call also sizes the working state, then call CalcPermutation(0). Results
 * are appended to variants, which is never cleared, and repeated characters give repeated strings.
 */
using System.Collections.Generic;

// все перестановки символов строки (рекурсивно)
public class CombinationsRecursion
{
	public char[] InputSet;

	// найденные перестановки
	public List<string> variants = new List<string>();

	private int elementLevel = -1;
	private int numberOfElements;
	private int[] permutationValue = new int[0];

	public char[] MakeCharArray(string _inputString)
	{
		char[] charString = _inputString.ToCharArray();

		permutationValue = new int[charString.Length];
		numberOfElements = charString.Length;

		return charString;
	}

	public void CalcPermutation(int _k)
	{
		elementLevel++;
		permutationValue[_k] = elementLevel;

		if (elementLevel == numberOfElements)
		{
			OutputPermutation();
		}
		else
		{
			for (int i = 0; i < numberOfElements; i++)
			{
				// Zero marks a position not yet filled on this path, so "abc" reaches 3! = 6
				// complete fillings.
				if (permutationValue[i] == 0)
				{
					CalcPermutation(i);
				}
			}
		}

		elementLevel--;
		permutationValue[_k] = 0;
	}

	private void OutputPermutation()
	{
		char[] variant = new char[numberOfElements];

		for (int i = 0; i < numberOfElements; i++)
		{
			// Each entry holds the level, 1 to n, that filled position i, hence the minus one.
			variant[i] = InputSet[permutationValue[i] - 1];
		}

		variants.Add(new string(variant));
	}
}
