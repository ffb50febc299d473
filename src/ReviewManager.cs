/*
 * At startup, requests the remote config and, on success, reads its "review" section into a
 * ReviewConfig and asks EtceteraAndroid to schedule a review prompt. On failure it only records
 * the error message.
 */
using System;
using UnityEngine;

public class ReviewManager : Singleton<ReviewManager> {
	// Object that holds the configuration.
	private ReviewConfig config = new ReviewConfig();

	void Start()
	{
	    var configRequest = ConfigManager.Instance.Load(false);
	    // Clears the status fields before the callbacks below can set them.
	    config.Loaded = false;
	    config.Error = null;
        configRequest.Success += ConfigSuccess;
        configRequest.Error += ConfigError;
	}

    void ConfigSuccess(Config mainConfig)
    {
        mainConfig.Load("review", config);

        // A LaunchCount of 0, including an absent key, means no prompt is scheduled.
        if (config.LaunchCount == 0)
            return;

        // The hours are truncated to an int, so 1.5 becomes 1.
        EtceteraAndroid.askForReview(config.LaunchCount, 0, (int)config.HoursBetweenPrompts, config.Title, config.Message, false);
    }

    void ConfigError(ErrorResult error)
    {
        config.Error = error.Message;
    }
}
