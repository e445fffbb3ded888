/*
 * Lists modem event kinds as int values, numbered from zero in declaration order.
 */
using System.IO.Ports;

namespace DORLATO
{
	internal enum ModemEvent : int
	{
		CSQ_EVEVT=0,
		SERV_EVENT , 
		STATS_EVENT,
		MAXRAET_EVENT,
		REVID_EVENT,
		ISDN_EVENT ,
		DEVCAP_EVENT ,
		CONSTATE_EVENT,
		REMOVAL_EVENT,
		PROFILE_EVENT,
		MSSAGE_EVENT,
	}
}
