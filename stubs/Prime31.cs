// Stand-in for the Prime31 device plugins: EtceteraAndroid's review prompt and alert (a device's
// user interface) are recorded and logged, and the billing plugin (namespace P31) answers every
// purchase and restore as unpaid, on the next frame. Only a test's own call to SetPaid changes that.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
	public static readonly List<string> Calls = new List<string>();

	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
	{
		Record("askForReview(" + launchesUntilPrompt + ", " + hoursUntilFirstPrompt + ", " + hoursBetweenPrompts + ", " + title + ", " + message + ")");
	}

	public static void showAlert(string title, string message, string positiveButton)
	{
		Record("showAlert(" + title + ", " + message + ", " + positiveButton + ")");
	}

	private static void Record(string call)
	{
		Calls.Add(call);
		Debug.Log("EtceteraAndroid." + call);
	}
}

namespace P31
{
	public static class Billing
	{
		private static bool paid;

		/// <summary>
		/// For a test's own use: whether the store answers as paid.
		/// </summary>
		public static void SetPaid(bool value)
		{
			paid = value;
		}

		public static void Purchase(string productId, Action<bool> answer)
		{
			Answer(answer);
		}

		public static void Restore(Action<bool> answer)
		{
			Answer(answer);
		}

		private static void Answer(Action<bool> answer)
		{
			bool result = paid;
			GameObject store = new GameObject("BillingAnswer");
			store.AddComponent<StoreAnswer>().Answer = delegate
			{
				UnityEngine.Object.Destroy(store);
				answer(result);
			};
		}

		private class StoreAnswer : MonoBehaviour
		{
			public Action Answer;

			private void Update()
			{
				Answer();
			}
		}
	}
}
