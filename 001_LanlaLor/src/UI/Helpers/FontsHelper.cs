namespace LanlaLor.UI.Helpers
{
    //solid и brands - Light - 300, Regular - 400, Bold - 600(not pro version), Solid - 900
    //https://fontawesome.com/v5/cheatsheet

    /// <summary> Free https://fontawesome.com/v6/icons?o=r&s=light&f=classic </summary>
    internal static class FontAwesome6ProLight300
    {
        /// <summary>
        /// Glyph codes only render with the matching font family and weight selected on the label.
        /// </summary>
        public const string Bells = "\uf77f";
    }

    /// <summary> Pro version https://fontawesome.com/v5/cheatsheet/pro </summary>
    internal static class FontAwesome5ProRegular400
    {
        #region Далее ниже либо не работают в iOS, либо не пропонированные. аМогут не работать в Android. Проверять в Release до поставки.

        /// <summary>
        /// Same code point as in other classes can map to different glyphs, depending on the font
        /// applied.
        /// </summary>
        public const string MapMarkerAlt = "\uf3c5";
        /// <summary> colored </summary>
        public const string Bells = "\uf77f";

        #endregion
    }

    /// <summary> Free version https://fontawesome.com/v5/cheatsheet/free/solid version 5.15(стабильная версия) </summary>
    public static class FontAwesomeSolid900
    {
        #region Словарь символов
        //https://fontawesome.com/download
        public const string UserAlt = "\uf406"; //пользователь
        public const string Dumbbell = "\uf44b"; //гантель
        public const string Share = "\uf064"; //поделиться
        public const string Download = "\uf019"; //загрузить
        public const string ClipboardCheck = "\uf46c"; //О семестре
        public const string ArrowLeft = "\uf060"; //конопка назад
        public const string ArrowRight = "\uf061"; //кнопка вперед
        public const string Coins = "\uf51e"; //Для пожертвований    
        public const string Info = "\uf129"; //Информация    
        public const string Check = "\uf00c"; //Дополнительное обследование  
        public const string SignOutAlt = "\uf2f5"; //Выход  
        public const string IdCardPrimary = "\uf2c2"; //Верифицированный    
        public const string DollarSign = "\uf155"; //Пожертвования      
        public const string Ban = "\uf05e"; //Абонемент не был найден - бан
        public const string FileAlt = "\uf15c"; //иконка презентации. pdf file
        public const string ChevronLeft = "\uf053"; //Иконка стрелочки влево
        public const string ChevronRight = "\uf054"; //Иконка стрелочки вправо
        public const string Times = "\uf00d"; //Иконка закрытия
        public const string Certificate = "\uf0a3"; //Иконка диплома
        public const string CreditCard = "\uf09d"; //Icon "Привязать карту" 
        public const string User = "\uf007"; //Иконка пользователя
        public const string SlidersH = "\uf1de"; //Иконка настроек
        public const string Eye = "\uf06e"; //Иконка открытого глаза
        public const string EyeSlash = "\uf070"; //Иконка закрытого глаза

        #endregion
    }

    /// <summary>
    /// Code points here belong to the Ionicons font and overlap the Font Awesome range, so the font
    /// family must match.
    /// </summary>
    internal static class IonIcons
    {
        public const string IosBeaker = "\uf124";                //стаканчик для магазина
        public const string IosArrowDropdownCircle = "\uf125";   //стрелочка в кружке для кнопки больше 
        public const string UniF3D2 = "\uf3d2";                  //Иконка оффера в общем списке
        public const string UniF3D3 = "\uf3d3";                  //прикрепленный оффер
        public const string IosArrowForward = "\uf3d1";
        public const string IosArrowBack = "\uf3cf";             //боковая кнопка назад уже нету!
    }

    /// <summary>
    /// Line Awesome code points; the same value in another icon font draws a different glyph.
    /// </summary>
    internal static class LineAwesome
    {
        public const string AngleLeft = "\uf111";                // стрелочка назад слайдер фотографий
        public const string AngleRight = "\uf112";               // стрелочка вперед слайдер фотографий
    }
}
