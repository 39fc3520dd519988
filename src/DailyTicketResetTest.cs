	/// <summary>
	/// Stores the held daily ticket in the shared NetData ticket dictionary, keyed by its ticket
	/// type id. An existing entry of that type is replaced, and a null ticket changes nothing.
	/// </summary>
	public class DailyTicketResetTest : ProtocolModel
	{
		NetData.DailyTicket daily_ticket;

		public override void ReceiveProcess(string request)
		{

		if(daily_ticket != null)
		{
			if (Immortal<NetData>.instance.dailyTicketDic.ContainsKey((DailyTicketType)daily_ticket.daily_ticket_id))
			{
				Immortal<NetData>.instance.dailyTicketDic[(DailyTicketType)daily_ticket.daily_ticket_id] = daily_ticket;
			}
			else
			{
				Immortal<NetData>.instance.dailyTicketDic.Add((DailyTicketType)daily_ticket.daily_ticket_id, daily_ticket);
			}
		}

		}
	}
