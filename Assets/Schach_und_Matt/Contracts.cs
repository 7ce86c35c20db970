/*
 * Plain data holders: one records a single remote achievement's identifier, progress, completion
 * flag and step counts, and the other carries the error message of a failed social gaming action.
 * Neither checks that progress, steps and completion agree.
 */
using System;
using System.Collections.Generic;

namespace Schach_und_Matt
{
	public class CRemoteAchievementData
	{
		private string identifier;

		private float progress;

		private bool isCompleted;

		private int numberOfSteps;

		private int completedSteps;

		public string Identifier
		{
			get
			{
				return this.identifier;
			}
			set
			{
				this.identifier = value;
			}
		}

		public float Progress
		{
			get
			{
				return this.progress;
			}
			set
			{
				this.progress = value;
			}
		}

		public bool IsCompleted
		{
			get
			{
				return this.isCompleted;
			}
			set
			{
				this.isCompleted = value;
			}
		}

		public int NumberOfSteps
		{
			get
			{
				return this.numberOfSteps;
			}
			set
			{
				this.numberOfSteps = value;
			}
		}

		public int CompletedSteps
		{
			get
			{
				return this.completedSteps;
			}
			set
			{
				this.completedSteps = value;
			}
		}

		/// <summary>
		/// Starts with no progress, not completed and zero steps. The identifier is stored
		/// unchecked, null included.
		/// </summary>
		public CRemoteAchievementData(string _identifier)
		{
			this.Identifier = _identifier;
			this.Progress = 0f;
			this.IsCompleted = false;
			this.NumberOfSteps = 0;
			this.CompletedSteps = 0;
		}
	}

	public class CSocialGamingActionFailed
	{
		public string ErrorMsg;

		/// <summary>
		/// Stores the message as given, null included.
		/// </summary>
		public CSocialGamingActionFailed(string msg)
		{
			this.ErrorMsg = msg;
		}
	}
}
