/*
 * Keeps two lists of track IDs: the pending ones, which RemoveTrackID consumes from the front, and
 * the full set added through AddTotalTrackList. The getters report the front pending track only
 * when the full set holds more than one track; otherwise they return -1, covering both the
 * single-track and the empty case. ClearTrackList empties both lists before they are refilled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLib;

namespace SBCommonLib
{
	// 프로그램 처음 시작 시 현재 시간에서 몇번째 track의 것을 백업해야 될 지 판단
	// 초기 시작 시 마지막 백업한 시간 정보는 오늘 모든 장비 백업이 끝났는지를 판단하기 위해 필요함.
	// (어차피 오늘은 이미 다 끝났으면 더 이상 백업할 것이 없으므로... 꼭 그럴 필요는 없겠지만.)
	public class ControlTrackID
	{
		private List<int> m_listtrackID = new List<int>();
		private List<int> m_listTotalTrackID = new List<int>();
		private int m_nCurrentTrackIndex;

		public ControlTrackID()
		{
		}

		~ControlTrackID()
		{
		}

		public int GetCurrentTrackID()
		{
			if (m_listtrackID.Count > 0)
			{
				if (m_listTotalTrackID.Count > 1)
					return m_listtrackID.First();
				return -1;
			}
			return -1;
		}

		public void RemoveTrackID()
		{
			if (m_listtrackID.Count > 0)
			{
				m_listtrackID.RemoveAt(0);
				// Counts removals since the last ClearTrackList.
				++m_nCurrentTrackIndex;
			}
		}

		public int GetTrackIndex()
		{
			if (m_listtrackID.Count > 0)
			{
				// Position of the front pending track in the full list, or -1 if it is absent
				// there.
				if (m_listTotalTrackID.Count > 1)
					return m_listTotalTrackID.IndexOf(m_listtrackID.First());
				return -1;
			}
			return -1;
		}

		public bool HasTrackID()
		{
			if (m_listtrackID.Count > 0)
				return true;
			return false;
		}

		public void ClearTrackList()
		{
			m_listtrackID.Clear();
			m_nCurrentTrackIndex = 0;
			m_listTotalTrackID.Clear();
		}

		public void AddTrackList(int nItem)
		{
			m_listtrackID.Add(nItem);
		}

		public void AddTotalTrackList(int nItem)
		{
			m_listTotalTrackID.Add(nItem);
		}

		public String GetTokenableTrackID()
		{
			String TrackID = null;
			// Appends '#' after every ID, so [1, 3] gives "1#3#", and an empty list gives ""
			// instead of null.
			for (var i = 0; i < m_listtrackID.Count; i++)
			{
				TrackID += m_listtrackID[i] + "#";
			}

			if (TrackID == null)
				return "";
			else
				return TrackID;
		}

		public String GetTokenableTotalTrackID()
		{
			String TotalTrackID = null;
			for (var i = 0; i < m_listTotalTrackID.Count; i++)
			{
				TotalTrackID += m_listTotalTrackID[i] + "#";
			}
			if (TotalTrackID == null)
				return "";
			else
				return TotalTrackID;
		}

		public List<int> CopyTrackID()
		{
			var rtnList = new List<int>();

			// The result is never empty: it holds either a copy of the pending IDs or the single
			// value -1.
			if (m_listtrackID.Count > 0)
			{
				if (m_listTotalTrackID.Count > 1)
				{
					for (var i = 0; i < m_listtrackID.Count; i++)
					{
						rtnList.Add(m_listtrackID[i]);
					}
				}
				else
				{
					rtnList.Add(-1);
				}
			}
			else
			{
				rtnList.Add(-1);
			}

			return rtnList;
		}

		public List<int> CopyTotalTrackID()
		{
			var rtnList = new List<int>();
			if (m_listTotalTrackID.Count > 1)
			{
				for (var i = 0; i < m_listTotalTrackID.Count; i++)
				{
					rtnList.Add(m_listTotalTrackID[i]);
				}
			}
			else
			{
				rtnList.Add(-1);
			}
			return rtnList;
		}
	}
}
