// Stand-in for IGAWorks' IgaworksUnityPluginAOS (Android): the ad/analytics service is not rebuilt; every call does nothing.
using System;

namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		public static Action OnHideDialogListener;
		public static Action OnNoADAvailableListener;

		public static void InitPlugin()
		{
		}

		public static class Common
		{
			public static void startApplication()
			{
			}

			public static void startSession()
			{
			}

			public static void setUserId(string userId)
			{
			}
		}

		public static class Adbrix
		{
			public static void firstTimeExperience(string activityName)
			{
			}

			public static void retention(string activityName)
			{
			}

			public static void buy(string activityName)
			{
			}
		}

		public static class Promotion
		{
			/// <summary>
			/// Nothing in this stub ever raises OnHideDialogListener or OnNoADAvailableListener.
			/// </summary>
			public static void showAD(string spaceKey)
			{
			}
		}
	}
}
