/*
 * Tracks play time across sessions in PlayerPrefs: first run time, total time spent and session
 * count. StartSession loads the saved total, starts the session clock and increments the count.
 * CloseSession saves the total plus the current session length. Callers must call StartSession
 * before reading TimeSpent or SessionLenght, since both use the session start time.
 */
using UnityEngine;
using System;

public class GameExperience
{
	private DateTime firstRunTime;
	public DateTime FirstRunTime {
		get {
			return this.firstRunTime;
		}
		private set {
			if (this.firstRunTime != value) {
				this.firstRunTime = value;
				// Written with the current culture's format and read back by DateTime.Parse in
				// LoadFromPrefs.
				PlayerPrefs.SetString("GameExperience.FirstRunTime", this.firstRunTime.ToString());
			}
		}
	}

	public TimeSpan TimeFromFirstRun {
		get {
			return DateTime.UtcNow.Subtract(FirstRunTime);
		}
	}

	public TimeSpan LastTimeSpent {
		get;
		private set;
	}

	public TimeSpan TimeSpent {
		get {
			// The saved total plus the time since StartSession.
			return LastTimeSpent.Add(SessionLenght);
		}
	}

	public DateTime StartSessionTime {
		get;
		private set;
	}

	public TimeSpan SessionLenght {
		get {
			return DateTime.UtcNow.Subtract(StartSessionTime);
		}
	}

	private int sessionsCount;
	public int SessionsCount {
		get {
			return this.sessionsCount;
		}
		private set {
			if (this.sessionsCount != value) {
				this.sessionsCount = value;
				PlayerPrefs.SetInt("GameExperience.SessionsCount", this.sessionsCount);
			}
		}
	}

	private GameExperience() {

	}

	public static GameExperience LoadFromPrefs() {
		GameExperience experience = new GameExperience ();
		if (PlayerPrefs.HasKey ("GameExperience.FirstRunTime")) {
			experience.FirstRunTime = DateTime.Parse (PlayerPrefs.GetString ("GameExperience.FirstRunTime"));
		}

		return experience;
	}

	public void StartSession() {
		string LastSessionKey = "GameExperience.TimeSpent";
		LastTimeSpent = TimeSpan.Parse (PlayerPrefs.GetString (LastSessionKey, TimeSpan.Zero.ToString()));
		// A zero saved total is taken as the first run, so the first run time is set to now.
		if (LastTimeSpent == TimeSpan.Zero) {
			FirstRunTime = DateTime.UtcNow;
		}

		StartSessionTime = DateTime.UtcNow;
		// The count is read from prefs because LoadFromPrefs does not load it into the field.
		SessionsCount = PlayerPrefs.GetInt ("GameExperience.SessionsCount") + 1;
	}

	public void CloseSession() {
		// Saves the loaded total plus this session, so a second close without a new start
		// overwrites with a larger value rather than adding twice.
		PlayerPrefs.SetString ("GameExperience.TimeSpent", this.TimeSpent.ToString());
	}
}
