using LanlaLor.DAL.Helpers;
using System;

namespace LanlaLor.DAL.DataObjects.Meeting
{
    /// <summary>
    /// An event in a list; IsExpanded drives whether the card is shown open.
    /// </summary>
    public class EventObject : ObservableProperty
    {
        /// <summary>
        /// Starts collapsed and notifies the UI whenever it is set.
        /// </summary>
        private bool isExpanded = false;
        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                isExpanded = value; OnPropertyChanged(nameof(IsExpanded));
            }
        }
        ///<summary>
        ///Описание.
        ///</summary>
        public string Description { get; set; }

        ///<summary>
        ///Идентификатор мероприятия.
        ///</summary>
        public int MeetingDateId { get; set; }

        ///<summary>
        ///Название мероприятия.
        ///</summary>
        public string MeetingName { get; set; }

        ///<summary>
        ///Дата начала мероприятия.
        ///</summary>
        public DateTime StartDateTime { get; set; }

        ///<summary>
        ///Строка о этих самых залах (через запятую).
        ///</summary>
        public string SportHallString { get; set; }

        ///<summary>
        ///Был ли клиент на мероприятии.
        ///</summary>
        public bool Visited { get; set; }

        ///<summary>
        ///Записан ли клиент на петицию.
        ///</summary>
        public bool IsSignedUp { get; set; }

        ///<summary>
        ///Есть ли возможность клиенту записаться (регистрация ещё открыта).
        ///</summary>
        public bool CanSignUp { get; set; }

        ///<summary>
        ///Ссылка на оплату заявки.
        ///</summary>
        public string PayUrl { get; set; }

        ///<summary>
        ///Ссылка на страницу регистрации мероприятия. Сортировка не работает для данного поля.
        ///</summary>
        public string SignUpUrl { get; set; }

        ///<summary>
        ///Уплачено ли за мероприятие.
        ///</summary>
        public bool IsPaid { get; set; }

        ///<summary>
        ///Можно ли оплатить мероприятие онлайн.
        ///</summary>
        public bool CanBuy { get; set; }

        ///<summary>
        ///Идентификатор школы в которой проходит мероприятие.
        ///</summary>
        public int SchoolId { get; set; }

        ///<summary>
        ///Название школы в которой проходит мероприятие.
        ///</summary>
        public string SchoolName { get; set; }
	}
}
