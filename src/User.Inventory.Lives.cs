/*
 * Keeps ten life slots, each storing the UTC time when it becomes available; a life is available
 * once that time has passed. Spending schedules the slot 20 minutes after the latest pending time,
 * so refills queue one after another. The slots are loaded from PlayerPrefs once, on first use,
 * and every time change is written back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class Life
{
	private int index;

	private DateTime availableTime;
	public DateTime AvailableTime {
		get {
			return this.availableTime;
		}
		private set {
			this.availableTime = value;
			// The slot index keys the stored time, and every assignment is saved, even when the
			// value is unchanged.
			PlayerPrefs.SetString("Lives." + this.index + ".availableTime", this.availableTime.ToString("o"));
		}
	}

	private Life() { }

	public static Life LoadFromPrefs(int id) {
		// A slot with no saved time defaults to now, so new players start with every life
		// available. Times are saved in the round-trip format, which reads the same in every
		// culture; a time saved before that is in the device's culture.
		string savedTime = PlayerPrefs.GetString("Lives." + id + ".availableTime", DateTime.UtcNow.ToString("o"));
		DateTime availableTime;
		if (!DateTime.TryParseExact(savedTime, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out availableTime)) {
			availableTime = DateTime.Parse(savedTime);
		}
		return new Life () {
			index = id,
			AvailableTime = availableTime
		};
	}

	public bool IsAvailable {
		get {
			// A life is available only when its time is strictly earlier than now.
			return (AvailableTime.CompareTo(DateTime.UtcNow) < 0);
		}
	}

	public void Spend(DateTime refillTime) {
		this.AvailableTime = refillTime;
	}

	public void Reset() {
		this.AvailableTime = DateTime.UtcNow;
	}
}

public class Lives
{
	private const int LIVES_COUNT = 10;
	private const int REFILL_TIME_IN_MINUTES = 20;

	public int AvailableLivesCount {
		get {
			int count = 0;
			foreach (Life life in LivesList) {
				if (life.IsAvailable) {
					count++;
				}
			}
			return count;
		}
	}

	public TimeSpan TimeToNextLife
	{
		get {
			DateTime nextTime = DateTime.MaxValue;

			// With every life available there is nothing to wait for, so the result is zero.
			if (AvailableLivesCount >= LIVES_COUNT) {
				return TimeSpan.Zero;
			}
			
			// Finds the earliest time among the lives still pending.
			foreach (var item in LivesList) {
				if (item.IsAvailable == false) {
					if (item.AvailableTime.CompareTo(nextTime) < 0) {
						nextTime = item.AvailableTime;
					}
				}
			}
			
			return nextTime.Subtract (DateTime.UtcNow);
		}
	}

	public string TimeToNextLifeString {
		get {
			TimeSpan timeSpan = TimeToNextLife;
			// Only the minute and second parts are used, so 1:05:30 shows "05:30". The minus sign
			// is removed, so a span that has just gone negative shows as "00:03" instead of
			// "-00:03".
			return string.Format("{0}:{1}",
			                     timeSpan.Minutes.ToString("D2").Replace("-", string.Empty),
			                     timeSpan.Seconds.ToString("D2").Replace("-", string.Empty)
			                     );
		}
	}

	public bool IsFull { 
		get {
			return this.AvailableLivesCount == LIVES_COUNT;
		}
	}

	public DateTime RefillTime {
		get {
			DateTime time = DateTime.UtcNow;
			foreach (Life life in LivesList) {
				// Keeps the latest pending time, or now if none is pending: the time when all
				// lives will be back.
				if (life.AvailableTime.CompareTo(time) == 1) {
					time = life.AvailableTime;
				}
			}
			return time;
		}
	}

	/// <summary>
	/// Returns the first available slot in index order, or null when none is.
	/// </summary>
	private Life AvailableLife {
		get {
			foreach (Life life in LivesList) {
				if (life.IsAvailable) {
					return life;
				}
			}
			return null;
		}
	}

	private List<Life> livesList;
	private List<Life> LivesList {
		get {
			if (livesList == null) {
				livesList = new List<Life>();
				for (int i = 0; i < LIVES_COUNT; i++) {
					livesList.Add(Life.LoadFromPrefs(i));
				}
			}
			return livesList;
		}
	}

	public void AddLife() {
		if (IsFull) {
			return;
		}
		
		Life result = null;
		DateTime time = DateTime.UtcNow;
		
		foreach (Life life in LivesList) {
			// The scan keeps the pending life with the latest time. Resetting it cancels the last
			// queued refill, and earlier ones keep their times.
			if(life.AvailableTime.CompareTo(time) > 0) {
				result = life;
				time = result.AvailableTime;
			}
		}
		
		if(result != null) {
			result.Reset();
		}
	}

	public bool SpendLife() {
		Life life = AvailableLife;
		if(life == null) {
			return false;
		}
		
		DateTime time = DateTime.UtcNow;
		
		foreach (Life l in LivesList) {
			// The condition means time <= slot time, so time ends as the later of now and every
			// slot's time.
			if (time.CompareTo(l.AvailableTime) < 1) {
				time = l.AvailableTime;
			}
		}
		
		// With lives pending until now+5 and now+25, the spent life comes back at now+45.
		life.Spend(time.AddMinutes(REFILL_TIME_IN_MINUTES));
		
		return true;
	}

	public void Refill() {
		LivesList.ForEach ((life) => life.Reset ());
	}
}
