namespace LanlaLor.DAL.DataObjects.Meeting
{
    /// <summary>
    /// Ticket category with prices as floats and as money objects, with and without club card.
    /// </summary>
    public class TicketСategoryObject
    {
		/// <summary>
		/// Идентификатор категории.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Название категории.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Цена категории.
		/// </summary>
		public float Price { get; set; }

		/// <summary>
		/// Цена.
		/// </summary>
		public MoneyObject PriceMoney { get; set; }

		/// <summary>
		/// Цена категории при подключении клуба.
		/// </summary>
		public float PriceWithClubCard { get; set; }

		/// <summary>
		/// Цена при подключении клуба.
		/// </summary>
		public MoneyObject PriceMoneyWithClubCard { get; set; }

		/// <summary>
		/// Активное поле Скрывать категорию на клиентском сайте.
		/// </summary>
		public bool HideFromClientCabinet { get; set; }

		/// <summary>
		/// Описание категории билета.
		/// </summary>
		public string Text { get; set; }
    }
}
