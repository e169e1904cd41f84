using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalvaTia.Common.Models;

namespace CalvaTia.Alignment.Models
{
    /// <summary>
    /// Представляет единицу измерения.
    /// </summary>
    public abstract class BaseUnit
    {
        /// <summary>
        /// Points per inch; unit conversions are based on it.
        /// </summary>
        public static readonly float DPI = 72;

        private MelmeTor.Application.Localization.LocalizedText name;

        /// <summary>
        /// Инициализирует экземпляр с указанием имени.
        /// </summary>
        /// <param name="name">Имя единицы измерения на текущем языке.</param>
        protected BaseUnit(MelmeTor.Application.Localization.LocalizedText name)
        {
            Name = name;
        }

        /// <summary>
        /// Переводит значение из пунктов в данную единицу измерения.
        /// </summary>
        /// <param name="value">Значение в пунктах.</param>
        /// <returns>Значение в текущей единице измерения.</returns>
        public abstract float PointsToUnit(float value);

        /// <summary>
        /// Переводит значение из данной единицы измерения в пункты.
        /// </summary>
        /// <param name="value">Значение в текущей единице измерения.</param>
        /// <returns>Значение в пунктах.</returns>
        public abstract float UnitToPoints(float value);

        /// <summary>
        /// Переводит значение из пунктов в данную единицу измерения в виде строки.
        /// </summary>
        /// <param name="value">Значение в пунктах.</param>
        /// <returns>Значение в текущей единице измерения в виде строки.</returns>
        public abstract string PointsToString(float value);

        /// <summary>
        /// Переводит значение из данной единицы измерения в пункты.
        /// </summary>
        /// <param name="value">Значение в текущей единице измерения в виде строки.</param>
        /// <returns>Значение в пунктах.</returns>
        public abstract float StringToPoints(string value);

        /// <summary>
        /// Форматирует значение в виде строки.
        /// </summary>
        /// <param name="value">Значение для форматирования.</param>
        /// <returns>Значение в виде строки.</returns>
        protected abstract string ToString(float value);

        /// <summary>
        /// Форматирует значение в виде строки.
        /// </summary>
        /// <param name="value">Значение для форматирования.</param>
        /// <returns>Значение в виде строки.</returns>
        public string Format(string value)
        {
            // Parsed with the current culture, so the decimal separator follows the user's region;
            // text that does not parse throws.
            return ToString(float.Parse(value));
        }

        /// <summary>
        /// Проверяет, является ли строка допустимым числовым значением.
        /// </summary>
        /// <param name="value">Значение в текущей единице измерения в виде строки.</param>
        public bool IsValid(string value)
        {
            float f;
            // Uses the same current-culture parsing as Format, so a string accepted here also
            // parses there.
            return float.TryParse(value, out f);
        }

        /// <summary>
        /// Возвращает единицу измерения, по-умолчанию, для текущего региона.
        /// </summary>
        /// <param name="units">Перечисление доступных единиц измерения.</param>
        /// <returns>Единица измерения, по-умолчанию.</returns>
        public static BaseUnit DefaultUnit(IEnumerable<BaseUnit> units)
        {
            // Each unit list must contain the unit for the region, or First throws.
            return RegionInfo.IsMetric ? units.OfType<UnitCentimeters>().First() : units.OfType<UnitInches>().First();
        }

        /// <summary>
        /// Имя единицы измерения на текущем языке.
        /// </summary>
        public MelmeTor.Application.Localization.LocalizedText Name
        {
            get
            {
                return name;
            }

            private set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Captured once when the class is first used; a region change later is not picked up.
        /// </summary>
        private static RegionInfo regionInfo = RegionInfo.CurrentRegion;

        private static RegionInfo RegionInfo
        {
            get
            {
                return BaseUnit.regionInfo;
            }

            set
            {
                BaseUnit.regionInfo = value;
            }
        }
    }
}
