/*
 * Fixed lookup data and string keys shared across the client. The main table maps supported
 * settlement names, in Cyrillic and in a few Latin spellings, to their region names. The country
 * name and a short text fragment are plain literals. The default query is read once from localized
 * resources.
 */
using System.Collections.Generic;
using Zalvadex.Mobile.Control.Resx;

namespace Zalvadex.Mobile.Client
{
    public static class Constants
    {
        /// <summary>
        /// Uses the default comparer, which is ordinal and case-sensitive, so each spelling variant
        /// (Latin Gomel/Minsk/Grodno, е versus ё) needs its own entry; a name not listed exactly
        /// makes TryGetValue return false and the indexer throw KeyNotFoundException. A repeated
        /// key in this initializer would throw ArgumentException while the class initializes,
        /// making the first use of any Constants member fail with TypeInitializationException.
        /// </summary>
        public static readonly Dictionary<string , string> SupportedCities = new Dictionary<string , string>()
        {
            {"Гомель" , "Гомельская обл."},
            {"Gomel" , "Гомельская обл."},
            {"Минск" , "Минская обл."},
            {"Minsk" , "Минская обл."},
            {"Гродно" , "Гродненская обл."},
            {"Grodno" , "Гродненская обл."},
            {"Тарасово" , "Минская обл."},
            {"Урожайная" , "Минская обл."},
            {"Копиевичи" , "Минская обл."},
            {"Ждановичи" , "Минская обл."},
            {"Сеница" , "Минская обл."},
            {"Заценьский Родник" , "Минская обл."},
            {"Малиновка" , "Минская обл."},
            {"Зацень" , "Минская обл."},
            {"Щомыслица" , "Минская обл."},
            {"Авиатор" , "Минская обл."},
            {"Озерцо" , "Минская обл."},
            {"Цнянка" , "Минская обл."},
            {"Подлосье" , "Минская обл."},
            {"Якубовичи" , "Минская обл."},
            {"Городище" , "Минская обл."},
            {"Семково" , "Минская обл."},
            {"Сёмково" , "Минская обл."},
            {"Богатырева" , "Минская обл."},
            {"Богатырёва" , "Минская обл."},
            {"Семков Городок" , "Минская обл."},
            {"Сёмков Городок" , "Минская обл."},
            {"Прилукская Слобода" , "Минская обл."},
            {"Слобода" , "Минская обл."},
            {"Приморье" , "Минская обл."},
            {"Большевик" , "Минская обл."},
            {"Дубовляны" , "Минская обл."},
            {"Птичь" , "Минская обл."},
            {"Солнечный" , "Минская обл."},
            {"Дроздово" , "Минская обл."},
            {"Марьяливо" , "Минская обл."},
            {"Валерьяново" , "Минская обл."},
            {"Боровляны" , "Минская обл."},
            {"Старое село" , "Минская обл."},
            {"Опытный" , "Минская обл."},
            {"Вишневка" , "Минская обл."},
            {"Вишнёвка" , "Минская обл."},
            {"Лесной" , "Минская обл."},
            {"Королев Стан" , "Минская обл."},
            {"Королёв Стан" , "Минская обл."},
            {"Копище" , "Минская обл."},
            {"Волчковичи" , "Минская обл."},
            {"Сухорукие" , "Минская обл."},
            {"Самохваловичи" , "Минская обл."},
            {"Колодищи" , "Минская обл."},
            {"Мачулищи" , "Минская обл."},
            {"Большое Стиклево" , "Минская обл."},
            {"Ельница" , "Минская обл."},
            {"Большой Тростенец" , "Минская обл."},
            {"Лапаровичи" , "Минская обл."},
            {"Подлесье" , "Минская обл."},
            {"Прилесье" , "Минская обл."},
            {"Новый Двор" , "Минская обл."},
            {"Юхновка" , "Минская обл."},
            {"Климовичи" , "Минская обл."},
            {"Жуков Луг" , "Минская обл."},
            {"Гатово" , "Минская обл."},
            {"Ратомка" , "Минская обл."},
            {"Щитомиричи" , "Минская обл."},
            {"Сокол" , "Минская обл."},
            {"Королищивичи" , "Минская обл."},
            {"Колядичи" , "Минская обл."},
            {"Заславль" , "Минская обл."},
            {"Качино" , "Минская обл."},
            {"Крылово" , "Минская обл."}
        };

        /// <summary>
        /// Uses the same Cyrillic spelling as the region values in the table above.
        /// </summary>
        public static readonly string Country = "Республика Беларусь";

        /// <summary>
        /// Read once when Constants is first used, so it takes the resource culture active at that
        /// moment; a later culture change does not update it.
        /// </summary>
        public static readonly string DefaultQuery = AppResources.DefaultQuery;

        /// <summary>
        /// Ends with a newline, so any text appended after it starts on a new line.
        /// </summary>
        public static readonly string VacuumCleaner = "Есть пылесос.\n";

        /// <summary>
        /// The field names and their values differ in form (VbrBasePriseAlias holds
        /// "vbr_base_price"), so search for the value as well as the name when tracing where these
        /// keys are used.
        /// </summary>
        public static readonly string VbrAddKeysAlias = "vbr_add_keys";
        public static readonly string VbrBasePriseAlias = "vbr_base_price";
        public static readonly string VbrBathRoomAlias = "vbr_sr_bthr";
        public static readonly string VbrRoomAlias = "vbr_sr_room";
        public static readonly string VbrAddServicesAlias = "vbr_add_serv";
    }
}
