namespace ChartboostSDK
{
	/// <summary>
	/// CBLevelType enum.
	/// </summary>
	public enum CBLevelType
	{
		/// <summary>
		/// Values start at 1, so default(CBLevelType), which is 0, matches none of these members.
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA = 2,
		CHARACTER_LEVEL = 3,
		OTHER_SEQUENTIAL = 4,
		OTHER_NONSEQUENTIAL = 5,
	};

	/// <summary>
	/// Chartboost Status Bar Behavior.
	/// This is of therelevance only on Android.
	/// For UI WebViews for ads to work properly with system status bar, the activity using the WebView needs to have a
	/// "android:configChanges" attribute value of at least "screenSize|orientation",
	/// (Alternatively, the value 'keyboardHidden' could be added in to make keyboard appearances no cause a size change).
	/// To prevent the view from being resized when the status bar is shown once, the flag
	/// setWindowFlags(WindowManager.LayoutParams.FLAG_FULLSCREEN,
	/// WindowManager.LayoutParams.FLAG_FULLSCREEN); needs to be added as well.
	/// </summary>
	public enum CBStatusBarBehavior
	{
		/// <summary>
		/// No status bar behavior is changed.
		/// </summary>
		Ignore,

		/// <summary>
		/// SDK manages status bar visibility, and respects "back" and "menu" hardware key visibility.
		/// Status bar will be shown when a WebView is clicked on.
		/// This is reset when execution is back in the app (in onResume()), which will need to click to remove status bar again.
		/// The behavior allows best usage of Ad space available.
		/// </summary>
		RespectButtons,

		/// <summary>
		/// SDK manages status bar visibility, and ignores "back" and "menu" hardware key visibility.
		/// </summary>
		Respect
	}

	/// <summary>
	/// Indicates a type of error with a click-through.
	/// </summary>
	public enum CBClickError
	{
		/// <summary>
		/// URI for the intent was invalid
		/// </summary>
		UriInvalid,

		/// <summary>
		/// Unable to handle intent for URI
		/// </summary>
		UriUnrecognized,

		/// <summary>
		/// Age gate failed, likely due to invalid date
		/// </summary>
		AgeGateFailure,

		/// <summary>
		/// Failure unrelated to URI or age gate failure
		/// </summary>
		Internal
	};
}
