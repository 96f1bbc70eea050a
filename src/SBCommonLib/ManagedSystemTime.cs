/*
 * Normalises a list of time ranges into sorted, non-overlapping spans on a single day. Integrate
 * stamps every range with the given date, swaps a reversed start and end, and sorts by time of day
 * with the nested merge sort. It then folds each range into the first kept range it overlaps or
 * directly follows, and keeps any other range as a new span. The input list is rewritten in place,
 * and the kept ranges are the same objects, changed as they absorb others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLib;

namespace SBCommonLib
{
	public class ManagedSystemTime
	{
		public SYSTEM_TIME StartTime = new SYSTEM_TIME();
		public SYSTEM_TIME EndTime = new SYSTEM_TIME();
	}
	
	public class IntegrateSystemTime
	{
		private MergeSort m_mergeSort = new MergeSort();

		private class MergeSort
		{
			public MergeSort()
			{
			}

			public static List<ManagedSystemTime> mergesort(List<ManagedSystemTime> m)
			{
				var sorted = new List<ManagedSystemTime>();
				var left = new List<ManagedSystemTime>();
				var right = new List<ManagedSystemTime>();

				if (m.Count <= 1)
				{
					sorted.Clear();
					for (var i = 0; i < m.Count; i++)
						sorted.Add(m[i]);
					return sorted;
				}

				var div = m.Count / 2;
				for (var i = 0; i < div; i++)
					left.Add(m[i]);
				for (var i = div; i < m.Count; i++)
					right.Add(m[i]);
				left = mergesort(left);
				right = mergesort(right);

				// If the left half already ends at or before the start of the right half, the
				// halves are joined without merging.
				if (left[left.Count - 1].StartTime.TimeOfDay <= right[0].StartTime.TimeOfDay)
				{
					return (append(left, right));
				}

				sorted = merge(left, right);
				return sorted;
			}

			private static List<ManagedSystemTime> append(List<ManagedSystemTime> a, List<ManagedSystemTime> b)
			{
				var rtnList = new List<ManagedSystemTime>(a);

				foreach (var k in b)
				{
					rtnList.Add(k);
				}

				return rtnList;
			}

			private static List<ManagedSystemTime> merge(List<ManagedSystemTime> a, List<ManagedSystemTime> b)
			{
				var rtnList = new List<ManagedSystemTime>();
				// Empties both inputs, which are the fresh halves built in mergesort, so the
				// caller's list is not touched. On equal times the right element goes first.
				while (a.Count > 0 && b.Count > 0)
				{
					if (a[0].StartTime.TimeOfDay < b[0].StartTime.TimeOfDay)
					{
						rtnList.Add(a[0]);
						a.RemoveAt(0);
					}
					else
					{
						rtnList.Add(b[0]);
						b.RemoveAt(0);
					}
				}

				while (a.Count > 0)
				{
					rtnList.Add(a[0]);
					a.RemoveAt(0);
				}
				while (b.Count > 0)
				{
					rtnList.Add(b[0]);
					b.RemoveAt(0);
				}
				return rtnList;
			}
		}

		public static void Integrate(List<ManagedSystemTime> ori, SYSTEM_TIME Exact)
		{
			var Result = new List<ManagedSystemTime>();
			for (var i = 0; i < ori.Count; i++)
			{
				ori[i].StartTime.wYear = Exact.wYear;
				ori[i].StartTime.wMonth = Exact.wMonth;
				ori[i].StartTime.wDay = Exact.wDay;
				
				ori[i].EndTime.wYear = Exact.wYear;
				ori[i].EndTime.wMonth = Exact.wMonth;
				ori[i].EndTime.wDay = Exact.wDay;
			}

			for (var i = 0; i < ori.Count; i++)
			{
				// Done after the date is set, so both ends compare on the same day.
				if (ori[i].EndTime < ori[i].StartTime)
				{
					var temp = ori[i].EndTime;
					ori[i].EndTime = ori[i].StartTime;
					ori[i].StartTime = temp;
				}
			}

			Result = MergeSort.mergesort(ori);
			ori.Clear();
			for (var i = 0; i < Result.Count; i++)
			{
				ori.Add(Result[i]);
			}
			Result.Clear();

			var bOverwrapped = false;
			for (var i = 0; i < ori.Count; i++)
			{
				bOverwrapped = false;
				if (Result.Count == 0)
				{
					Result.Add(ori[i]);
				}
				else
				{
					for (var j = 0; j < Result.Count; j++)
					{
						bOverwrapped = CompareRecord(Result[j], ori[i]);
						if (bOverwrapped == true)
							break;
					}
					
					if (bOverwrapped == false)
						Result.Add(ori[i]);
				}
			}
			ori.Clear();
			for (var i = 0; i < Result.Count; i++)
			{
				ori.Add(Result[i]);
			}
		}

		private static bool CompareRecord(ManagedSystemTime Result, ManagedSystemTime ori)
		{
			var bOverwrapped = false;
			// check if overlapped
			if (Result.StartTime >= ori.StartTime)
			{
				if (Result.StartTime <= ori.EndTime)
				{
					Result.StartTime = ori.StartTime;
					if (ori.EndTime > Result.EndTime)
					{
						Result.EndTime = ori.EndTime;
					}
					bOverwrapped = true;
				}
			}
			else
			{
				if (Result.EndTime >= ori.StartTime)
				{
					if (ori.EndTime <= Result.EndTime)
					{
						bOverwrapped = true;
					}
					else
					{
						Result.EndTime = ori.EndTime;
						bOverwrapped = true;
					}
				}
				else if (ori.StartTime == Result.EndTime.AddSeconds(1))
				{
					Result.EndTime = ori.EndTime;
					bOverwrapped = true;
				}
			}
			return bOverwrapped;
		}
	}
}
