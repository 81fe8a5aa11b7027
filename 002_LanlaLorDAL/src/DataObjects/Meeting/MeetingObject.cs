using System;
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects.Meeting
{
    /// <summary>
    /// Details of a meeting for one child with the ticket categories offered.
    /// </summary>
    public class MeetingObject
    {
        /// <summary>
        /// Идентификатор мероприятия.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Название.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Описание.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Дата проведения совместной тренировки.
        /// </summary>
        public DateTime MeetingDate { get; set; }

        /// <summary>
        /// Название зала, в котором проходит совместная тренировка.
        /// </summary>
        public string HallName { get; set; }

        /// <summary>
        /// Адрес зала.
        /// </summary>
        public string HallAddress { get; set; }

        /// <summary>
        /// Название школы, в которой проходит совместная тренировка.
        /// </summary>
        public string SchoolName { get; set; }

        /// <summary>
        /// Сумма платежа (знак отрицательная - сумма вычитается из баланса клиента, положительная - прибавляется).
        /// </summary>
        public MoneyObject Price { get; set; }

        /// <summary>
        /// Идентификатор ребенка (если ребенка нет, передаётся нолём).
        /// </summary>
        public int ChildId { get; set; }

        /// <summary>
        /// Имя ребёнка.
        /// </summary>
        public string ChildName { get; set; }

        /// <summary>
        /// Записан ли клиент на совместную тренировку.
        /// </summary>
        public bool SignedUp { get; set; }

        /// <summary>
        /// Оплачено ли участие в мероприятии.
        /// </summary>
        public bool Paid { get; set; }

        /// <summary>
        /// Категории билетов (они будут использоваться в случае оплаты с баланса).
        /// </summary>
        public List<TicketСategoryObject> TicketСategory { get; set; }

		/// <summary>
		/// Id записи ребенок мероприятие, будет заполнен если ребенок подключен к мероприятию.
		/// </summary>
		public int MeetingDateToChildId { get; set; }

        /// <summary>
        /// Идентификатор мероприятия.
        /// </summary>
        public int MeetingDateId { get; set; }

        /// <summary>
        /// Идентификатор категории билета.
        /// </summary>
        public int TicketСategoryId { get; set; }

        /// <summary>
        /// Категории билетов.
        /// </summary>
        public List<TicketСategoryObject> TicketСategories { get; set; }
    }
}
