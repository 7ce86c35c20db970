/*
 * Computes two new ratings from one result with a fixed factor of 120. The winner gains, and the
 * loser loses, 120 minus the rounded expected score times 120. In a draw between unequal ratings,
 * the higher player gives points to the lower. The constructor fills all four properties.
 */
using System;

namespace Schach_und_Matt.Utils
{
	public class EloRating
	{
		public double Point1
		{
			get;
			set;
		}

		public double Point2
		{
			get;
			set;
		}

		public double FinalResult1
		{
			get;
			set;
		}

		public double FinalResult2
		{
			get;
			set;
		}

		public EloRating(double CurrentRating1, double CurrentRating2, double Score1, double Score2)
		{
			double num = 0;

			if (!(Score1 == Score2))
			{
				if (Score1 > Score2)
				{
					// With 1600 beating 1400 the expected score is about 0.76, and 0.76 × 120
					// rounds to 91, so num is 29 and the results are 1629 and 1371.
					num = 120 - Math.Round(1 / (1 + Math.Pow(10, (CurrentRating2 - CurrentRating1) / 400)) * 120);

					FinalResult1 = CurrentRating1 + num;
					FinalResult2 = CurrentRating2 - num;
				}
				else
				{
					num = 120 - Math.Round(1 / (1 + Math.Pow(10, (CurrentRating1 - CurrentRating2) / 400)) * 120);

					FinalResult1 = CurrentRating1 - num;
					FinalResult2 = CurrentRating2 + num;
				}
			}
			else
			{
				if (CurrentRating1 == CurrentRating2)
				{
					FinalResult1 = CurrentRating1;
					FinalResult2 = CurrentRating2;
				}
				else
				{
					if (CurrentRating1>CurrentRating2)
					{
						// For a draw between 1600 and 1400 the two terms are 91 and 29, so num is
						// 62 and the results are 1538 and 1462.
						num = 120 - Math.Round(1 / (1 + Math.Pow(10, (CurrentRating1 - CurrentRating2) / 400)) * 120) -
							(120 - Math.Round(1 / (1 + Math.Pow(10, (CurrentRating2 - CurrentRating1) / 400)) * 120));

						FinalResult1 = CurrentRating1 - num;
						FinalResult2 = CurrentRating2 + num;
					}
					else
					{
						num = 120 - Math.Round(1 / (1 + Math.Pow(10, (CurrentRating2 - CurrentRating1) / 400)) * 120) -
							(120 - Math.Round(1 / (1 + Math.Pow(10, (CurrentRating1 - CurrentRating2) / 400)) * 120));

						FinalResult1 = CurrentRating1 + num;
						FinalResult2 = CurrentRating2 - num;
					}
					
				}
				
				
			}

			// Signed changes; they sum to zero because each branch adds to one side what it takes
			// from the other.
			Point1 = FinalResult1 - CurrentRating1;
			Point2 = FinalResult2 - CurrentRating2;
		}
	}
}
