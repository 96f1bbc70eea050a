/*
 * Tracks which recording event types are enabled and compares such sets per camera. EventType
 * holds a duplicate-free list filled by SetEventType and answers membership queries.
 * CompareEventType adds a MAC address and a camera UID, and defines == as equality of address, UID
 * and event set regardless of order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLib;
using CommonLib.Channels;

namespace SBCommonLib
{
	public class EventType
	{
		private bool bSetEventTypeFromReg = true;
		protected List<RECORD_TYPE> m_listEventType = new List<RECORD_TYPE>();

		public EventType()
		{
			m_listEventType.Clear();
		}

		~EventType()
		{
		}

		public bool IsAbleEventCondition(RECORD_TYPE _RECORD_TYPE)
		{
			if (m_listEventType.Count == 0)
			{
				return false;
			}
			else if (m_listEventType.Count == SBDefine.TOTAL_EVNET_TYPE)
			{
				return true;
			}
			else
			{
				for (var i = 0; i < m_listEventType.Count; i++)
				{
					if (_RECORD_TYPE == m_listEventType[i])
						return true;
				}
				return false;
			}
		}

		public void InitList()
		{
			m_listEventType.Clear();
		}

		public void SetEventType(RECORD_TYPE m_nRecType)
		{
			if (m_listEventType.Contains(m_nRecType) == false)
			{
				m_listEventType.Add(m_nRecType);
			}

			// A sound event also enables emotional events, added once like any other type.
			if (m_nRecType == RECORD_TYPE.RECORD_EVENT_SOUND && m_listEventType.Contains(RECORD_TYPE.RECORD_EVENT_EMOTIONAL) == false)
			{
				m_listEventType.Add(RECORD_TYPE.RECORD_EVENT_EMOTIONAL);
			}
		}

		public bool UseEventTypeFromReg { set { bSetEventTypeFromReg = value; } }
	}

	public class CompareEventType : EventType
	{
		public Guid m_nCamUID;

		public String strMACAddress;

		private CompareEventType()
		{
		}

		~CompareEventType()
		{
		}

		public CompareEventType(String MacAddress, Guid nCamUID)
		{
			strMACAddress = MacAddress;
			m_nCamUID = nCamUID;
		}

		/// <summary>
		/// A null operand equals only another null.
		/// </summary>
		public static bool operator ==(CompareEventType lhs, CompareEventType rhs)
		{
			if ((object)lhs == null || (object)rhs == null)
			{
				return (object)lhs == (object)rhs;
			}

			// Two objects with null addresses are unequal, even when they are the same instance.
			if (lhs.strMACAddress == null && rhs.strMACAddress == null)
			{
				return false;
			}
			if (lhs.strMACAddress == null || rhs.strMACAddress == null)
			{
				return false;
			}

			if (lhs.strMACAddress.Equals(rhs.strMACAddress) && lhs.m_nCamUID == rhs.m_nCamUID)
			{

				// Removes each rhs entry once from a copy of lhs, and each lhs entry once from a
				// copy of rhs; the sets are equal only if both copies end up empty. [A, B] against
				// [B, A] is equal, while [A] against [A, B] leaves B and is not.
				var listLhs = new List<RECORD_TYPE>();
				int i;
				for (i = 0; i < lhs.m_listEventType.Count; i++)
					listLhs.Add(lhs.m_listEventType[i]);

				for (i = 0; i < rhs.m_listEventType.Count; i++)
				{
					if (listLhs.Contains(rhs.m_listEventType[i]) == true)
						listLhs.Remove(rhs.m_listEventType[i]);
				}

				var listRhs = new List<RECORD_TYPE>();
				for (i = 0; i < rhs.m_listEventType.Count; i++)
					listRhs.Add(rhs.m_listEventType[i]);

				for (i = 0; i < lhs.m_listEventType.Count; i++)
				{
					if (listRhs.Contains(lhs.m_listEventType[i]) == true)
						listRhs.Remove(lhs.m_listEventType[i]);
				}

				if (listRhs.Count == 0 && listLhs.Count == 0)
					return true;
				else
					return false;
			}

			return false;
		}

		public static bool operator !=(CompareEventType lhs, CompareEventType rhs)
		{
			// Defined through == so the two operators always agree.
			if (lhs == rhs)
				return false;
			else
				return true;
		}
	}
}
