using UnityEngine;
using System;

/// <summary>
/// Класс работы с валютами и системами измерения.
/// </summary>
public class UnitsManager : MonoBehaviour 
{

	#region Валюта

	/// <summary>
	/// Получить строковую расшифровку единиц измерения валюты на выбранном языке.
	/// </summary>
	/// <returns>The units money string by enum.</returns>
	/// <param name="_moneyUnits">Money units.</param>
	/// <param name="_language">Language.</param>
	public static string GetUnitsMoneyStringByEnum(MoneyUnits _moneyUnits, Language _language){
		if (_language==Language.Ru) {
			if(_moneyUnits == MoneyUnits.Rub)
				return "руб.";
			if(_moneyUnits == MoneyUnits.Euro)
				return "евро";
			if(_moneyUnits == MoneyUnits.Usd)
				return "дол.";
			if(_moneyUnits == MoneyUnits.Tng)
				return "тнг";
			if(_moneyUnits == MoneyUnits.Uah)
				return "грн";
			if(_moneyUnits == MoneyUnits.Som)
				return "сом";
			if(_moneyUnits == MoneyUnits.Rupees)
				return "руп.";
			if(_moneyUnits == MoneyUnits.Dirhams)
				return "дирх";
			return string.Empty;
		}
		else if (_language==Language.En) {
			if(_moneyUnits == MoneyUnits.Rub)
				return "rub";
			if(_moneyUnits == MoneyUnits.Euro)
				return "euro";
			if(_moneyUnits == MoneyUnits.Usd)
				return "usd";
			if(_moneyUnits == MoneyUnits.Tng)
				return "tng";
			if(_moneyUnits == MoneyUnits.Uah)
				return "uah";
			if(_moneyUnits == MoneyUnits.Som)
				return "som";
			if(_moneyUnits == MoneyUnits.Rupees)
				return "Rs";
			if(_moneyUnits == MoneyUnits.Dirhams)
				return "MAD";
			return string.Empty;
		}
		return string.Empty;
	}

	/// <summary>
	/// Получить MoneyUnits по строке с единицей измерения валюты.
	/// </summary>
	/// <returns>The money units by string.</returns>
	/// <param name="_moneyUnits">Money units as string.</param>
	/// <param name="_language">Language.</param>
	public static MoneyUnits GetUnitsMoneyEnumByString(string _moneyUnits, Language _language){
		if (_language==Language.Ru) {
			if (_moneyUnits == "руб.")
				return MoneyUnits.Rub;
			if (_moneyUnits == "евро")
				return MoneyUnits.Euro;
			if (_moneyUnits == "дол.")
				return MoneyUnits.Usd;
			if (_moneyUnits == "тнг")
				return MoneyUnits.Tng;
			if (_moneyUnits == "грн")
				return MoneyUnits.Uah;
			if (_moneyUnits == "сом")
				return MoneyUnits.Som;
			if (_moneyUnits == "руп.")
				return MoneyUnits.Rupees;
			if (_moneyUnits == "дирх")
				return MoneyUnits.Dirhams;
			return MoneyUnits.Rub;
		}
		else if (_language==Language.En) {
			if (_moneyUnits == "rub")
				return MoneyUnits.Rub;
			if (_moneyUnits == "euro")
				return MoneyUnits.Euro;
			if (_moneyUnits == "usd")
				return MoneyUnits.Usd;
			if (_moneyUnits == "tng")
				return MoneyUnits.Tng;
			if (_moneyUnits == "uah")
				return MoneyUnits.Uah;
			if (_moneyUnits == "som")
				return MoneyUnits.Som;
			if (_moneyUnits == "Rs")
				return MoneyUnits.Rupees;
			if (_moneyUnits == "MAD")
				return MoneyUnits.Dirhams;
			return MoneyUnits.Rub;
		}
		return MoneyUnits.Rub;
	}

	#endregion

	#region Систем измерений

	/// <summary>
	/// Получить строковое представление выбранной для рассчётов системы мер.
	/// </summary>
	/// <returns>The measurement system string by enum.</returns>
	/// <param name="_measurementSystem">Measurement system.</param>
	/// <param name="_language">Language.</param>
	public static string GetMeasurementSystemStringByEnum(MeasurementSystem _measurementSystem, Language _language){
		if (_language==Language.Ru) {
			if(_measurementSystem == MeasurementSystem.Metric)
				return "Метрическая";
			if(_measurementSystem == MeasurementSystem.ImperialDecimal)
				return "Английская (десятичные дроби)";
			if(_measurementSystem == MeasurementSystem.ImperialFractal)
				return "Английская (простые дроби)";
			return string.Empty;
		}
		else if (_language==Language.En) {
			if(_measurementSystem == MeasurementSystem.Metric)
				return Translator.GetString("Метрическая");
			if(_measurementSystem == MeasurementSystem.ImperialDecimal)
				return Translator.GetString("Английская (десятичные дроби)");
			if(_measurementSystem == MeasurementSystem.ImperialFractal)
				return Translator.GetString("Английская (простые дроби)");
			return string.Empty;
		}
		return string.Empty;
	}

	/// <summary>
	/// Получить краткое строковое представление выбранной для рассчётов системы мер.
	/// </summary>
	/// <returns>The measurement system string by enum.</returns>
	/// <param name="_measurementSystem">Measurement system.</param>
	public static string GetMeasurementSystemStringByEnum_02(MeasurementSystem _measurementSystem){
		if(_measurementSystem == MeasurementSystem.Metric)
			return Translator.GetString("Метр.");
		if(_measurementSystem == MeasurementSystem.ImperialDecimal)
			return Translator.GetString("Англ. (дес. дроби)");
		if(_measurementSystem == MeasurementSystem.ImperialFractal)
			return Translator.GetString("Англ. (пр. дроби)");
		return string.Empty;
	}

	/// <summary>
	/// Получить enum системы измерения по строковому её представлению.
	/// </summary>
	/// <returns>The measurement system enum by string.</returns>
	/// <param name="_measurementSystem">Measurement system.</param>
	/// <param name="_language">Language.</param>
	public static MeasurementSystem GetMeasurementSystemEnumByString(string _measurementSystem, Language _language){
		if (_language==Language.Ru) {
			if(_measurementSystem == Translator.GetString("Метрическая"))
				return MeasurementSystem.Metric;
			if(_measurementSystem == Translator.GetString("Английская (десятичные дроби)"))
				return MeasurementSystem.ImperialDecimal;
			if(_measurementSystem == Translator.GetString("Английская (простые дроби)"))
				return MeasurementSystem.ImperialFractal;
			return MeasurementSystem.Metric;
		}
		else if (_language==Language.En) {
			if(_measurementSystem == Translator.GetString("Метрическая"))
				return MeasurementSystem.Metric;
			if(_measurementSystem == Translator.GetString("Английская (десятичные дроби)"))
				return MeasurementSystem.ImperialDecimal;
			if(_measurementSystem == Translator.GetString("Английская (простые дроби)"))
				return MeasurementSystem.ImperialFractal;
			return MeasurementSystem.Metric;
		}

		return MeasurementSystem.Metric;
	}

	#endregion

	#region Строковые представления единиц измерения

	public static string GetUnitsSquareForTile (TileInCollection _tic){
		if (string.Equals (_tic.ticUnits, GetUnitStringByEnum (Units.sqm), StringComparison.OrdinalIgnoreCase))
			return ChangeUnitsBetween (Units.sqm, Units.sqft);
		if (string.Equals (_tic.ticUnits, GetUnitStringByEnum (Units.sqm), StringComparison.OrdinalIgnoreCase))
			return GetUnitStringByEnum (Units.pcs);
		if (string.Equals (_tic.ticUnits, GetUnitStringByEnum (Units.box), StringComparison.OrdinalIgnoreCase)) {
			if (_tic.ticCountInBox == 1 && _tic.ticAreaInBox == 0)
				return GetUnitStringByEnum (Units.pcs);
			else
				return GetUnitStringByEnum (Units.box);
		}
		return GetUnitStringByEnum (Units.pcs);
	}

	/// <summary>
	/// Изменить единицы измерения на нужные по выбранной в настройках палльзоватлея системе измерения.
	/// Поддерживаетсся до и после."Было".ChangeUnitsBetween(a,b)->"Стало".
	/// </summary>
	/// <returns>The units string.</returns>
	/// <param name="_a">Before units (In metric).</param>
	/// <param name="_b">After units (In imperial).</param>
	public static string ChangeUnitsBetween(Units _a, Units _b){

		string result = string.Empty;
		string a = GetUnitStringByEnum (_a);
		string b = GetUnitStringByEnum (_b);

		if (General.measurementSystem == MeasurementSystem.Metric)
			result = a;
		else if (General.measurementSystem == MeasurementSystem.ImperialDecimal || General.measurementSystem == MeasurementSystem.ImperialFractal)
			result = b;
		

		return result;
	}

	public static string GetUnitStringByEnum(Units _unit){
		string value = string.Empty;
		if (_unit == Units.mm)
			value = GetUnits_mm ();
		if (_unit == Units.cm)
			value = GetUnits_cm ();
		if (_unit == Units.m)
			value = GetUnits_m ();
		if (_unit == Units.inch)
			value = GetUnits_in ();
		if (_unit == Units.ft)
			value = GetUnits_ft ();
		if (_unit == Units.pcs)
			value = GetUnits_pcs ();
		if (_unit == Units.sqm)
			value = GetUnits_sqm ();
		if (_unit == Units.sqft)
			value = GetUnits_sqft ();
		if (_unit == Units.box)
			value = GetUnits_box ();
		if (_unit == Units.kg)
			value = GetUnits_kg ();
		if (_unit == Units.lb)
			value = GetUnits_lb ();
		if (_unit == Units.l)
			value = GetUnits_l ();
		if (_unit == Units.gal)
			value = GetUnits_gal ();
		if (_unit == Units.l)
			value = GetUnits_l ();
		return value;
	}

	/// <summary>
	/// Получить строковое представление милиметров
	/// </summary>
	/// <returns>The units mm.</returns>
	private static string GetUnits_mm(){
		if (Translator.language == Language.Ru) {
			return "мм.";
		}
		else if (Translator.language == Language.En) {
			return "mm";
		}
		return string.Empty;
	}

	/// <summary>
	/// Получить строковое представление сантиметров
	/// </summary>
	/// <returns>The units cm.</returns>
	private static string GetUnits_cm(){
		if (Translator.language == Language.Ru) {
			return "см.";
		}
		else if (Translator.language == Language.En) {
			return "cm";
		}
		return string.Empty;
	}

	/// <summary>
	/// Получить строковое представление метров
	/// </summary>
	/// <returns>The units m.</returns>
	private static string GetUnits_m(){
		if (Translator.language == Language.Ru) {
			return "м.";
		}
		else if (Translator.language == Language.En) {
			return "m";
		}
		return string.Empty;
	}

	/// <summary>
	/// Получить строковое представление штук
	/// </summary>
	/// <returns>The units pcs.</returns>
	private static string GetUnits_pcs(){
		if (Translator.language == Language.Ru) {
			return "шт.";
		}
		else if (Translator.language == Language.En) {
			return "pcs";
		}
		return string.Empty;
	}

	/// <summary>
	/// Получить строковое представление квадратных метров
	/// </summary>
	/// <returns>The units sqm.</returns>
	private static string GetUnits_sqm(){
		if (Translator.language == Language.Ru) {
			return "кв.м.";
		}
		else if (Translator.language == Language.En) {
			return "sq m";
		}
		return string.Empty;
	}

	/// <summary>
	/// Получить строковое представление коробок
	/// </summary>
	/// <returns>The units box.</returns>
	private static string GetUnits_box(){
		if (Translator.language == Language.Ru) {
			return "кор.";
		}
		else if (Translator.language == Language.En) {
			return "box";
		}
		return string.Empty;
	}

	/// <summary>
	/// Получить строковое представление литров
	/// </summary>
	/// <returns>The units l.</returns>
	private static string GetUnits_l(){
		if (Translator.language == Language.Ru) {
			return "л.";
		}
		else if (Translator.language == Language.En) {
			return "l";
		}
		return string.Empty;
	}

	/// <summary>
	/// Получить строковое представление килограмов
	/// </summary>
	/// <returns>The units kg.</returns>
	private static string GetUnits_kg(){
		if (Translator.language == Language.Ru) {
			return "кг.";
		}
		else if (Translator.language == Language.En) {
			return "kg";
		}
		return string.Empty;
	}

	/// <summary>
	/// Получить строковое представление галлонов
	/// </summary>
	/// <returns>The units gal.</returns>
	private static string GetUnits_gal(){
		if (Translator.language == Language.Ru) {
			return "гал.";
		}
		else if (Translator.language == Language.En) {
			return "gal";
		}
		return string.Empty;
	}

	/// <summary>
	/// Получить строковое представление дюймов
	/// </summary>
	/// <returns>The units in.</returns>
	private static string GetUnits_in(){
		if (Translator.language == Language.Ru) {
			return "дм.";
		}
		else if (Translator.language == Language.En) {
			return "in";
		}
		return string.Empty;
	}

	/// <summary>
	/// Получить строковое представление футов
	/// </summary>
	/// <returns>The units ft.</returns>
	private static string GetUnits_ft(){
		if (Translator.language == Language.Ru) {
			return "фт.";
		}
		else if (Translator.language == Language.En) {
			return "ft";
		}
		return string.Empty;
	}

	/// <summary>
	/// Получить строковое представление квадратных футов
	/// </summary>
	/// <returns>The units sqft.</returns>
	private static string GetUnits_sqft(){
		if (Translator.language == Language.Ru) {
			return "кв.фт.";
		}
		else if (Translator.language == Language.En) {
			return "sq ft";
		}
		return string.Empty;
	}

	/// <summary>
	/// Получить строковое представление фунтов
	/// </summary>
	/// <returns>The units lb.</returns>
	private static string GetUnits_lb(){
		if (Translator.language == Language.Ru) {
			return "фнт.";
		}
		else if (Translator.language == Language.En) {
			return "lb";
		}
		return string.Empty;
	}

	#endregion
		
	/// <summary>
	/// Обычный множитель для килограмма в фунты
	/// http://unitco.ru/kilogram_vs_funt/
	/// </summary>
	public static float kg_lb_multiply = 2.2046216f;

	/// <summary>
	/// Перевод килограммов в фунты
	/// </summary>
	/// <returns>The lb from kg.</returns>
	/// <param name="_kg">Kg.</param>
	public static float Convert_kg_pd(string _kg){
		float result = 0f;
		result = Convert_kg_pd (Tools.TrimStringToFloat_float (_kg));
		return result;
	}

	/// <summary>
	/// Перевод килограммов в фунты
	/// </summary>
	/// <returns>The lb from kg.</returns>
	/// <param name="_kg">Kg.</param>
	public static float Convert_kg_pd(float _kg){
		float result = 0f;
		float temp = _kg * kg_lb_multiply;
		result = temp;
		return result;
	}

	/// <summary>
	/// Перевод из фунтов в килограммы
	/// </summary>
	/// <returns>The kg from lb.</returns>
	/// <param name="_pd">Lb.</param>
	public static float Convert_pd_kg(string _pd){
		float result = 0f;
		result = Convert_pd_kg (Tools.TrimStringToFloat_float (_pd));
		return result;
	}

	/// <summary>
	/// Перевод из фунтов в килограммы
	/// </summary>
	/// <returns>The kg from lb.</returns>
	/// <param name="_pd">Lb.</param>
	public static float Convert_pd_kg(float _pd){
		float result = 0f;
		float temp = _pd / kg_lb_multiply;
		result = temp;
		return result;
	}

	/// <summary>
	/// Обычный множитель для метра в футы
	/// http://unitco.ru/metr_vs_fut/
	/// </summary>
	public static float m_ft_multiply = 3.28084f;	// 3.28084


	/// <summary>
	/// Перевод метров в футы
	/// </summary>
	/// <returns>The ft from m.</returns>
	/// <param name="_m">M.</param>
	public static float Convert_m_ft(string _m){
		float result = 0f;
		result = Convert_m_ft (Tools.TrimStringToFloat_float (_m));
		return result;
	}

	/// <summary>
	/// Перевод метров в футы. 
	/// </summary>
	/// <returns>The ft from m.</returns>
	/// <param name="_m">M.</param>
	public static float Convert_m_ft(float _m){
		float result = 0f;
		float temp = _m * m_ft_multiply;
		result = temp;
		return result;
	}

	/// <summary>
	/// Перевод футов в метры
	/// </summary>
	/// <returns>The m from ft.</returns>
	/// <param name="_ft">Ft.</param>
	public static float Convert_ft_m(string _ft){
		float result = 0f;
		result = Convert_ft_m (Tools.TrimStringToFloat_float (_ft));
		return result;
	}
	/// <summary>
	/// Перевод футов в метры
	/// </summary>
	/// <returns>The m from ft.</returns>
	/// <param name="_ft">Ft.</param>
	public static float Convert_ft_m(float _ft){
		float result = 0f;
		float temp = _ft / m_ft_multiply;
		result = temp;
		return result;
	}

	/// <summary>
	/// Обычный множитель для сантиметра в дюймы
	/// http://unitco.ru/santimetr_vs_dyuym/
	/// </summary>
	public static float cm_in_multiply = 0.39370078f;

	/// <summary>
	/// Converts the cm in.
	/// </summary>
	/// <returns>The in from cm.</returns>
	/// <param name="_cm">Cm.</param>
	public static float Convert_cm_in(string _cm){
		float result = 0f;
		result = Convert_cm_in (Tools.TrimStringToFloat_float (_cm));
		return result;
	}
	public static float Convert_cm_in(float _cm){
		float result = 0f;
		float temp = _cm * cm_in_multiply;
		result = temp;
		return result;
	}


	/// <summary>
	/// Converts the in cm.
	/// </summary>
	/// <returns>The cm from in.</returns>
	/// <param name="_in">In.</param>
	public static float Convert_in_cm(string _in){
		float result = 0f;
		result = Convert_in_cm (Tools.TrimStringToFloat_float (_in));
		return result;
	}
	public static float Convert_in_cm(float _in){
		float result = 0f;
		float temp = _in / cm_in_multiply;
		result = temp;
		return result;
	}


	/// <summary>
	/// Converts the in mm.
	/// </summary>
	/// <returns>The mm from in.</returns>
	/// <param name="_in">In.</param>
	public static float Convert_in_mm(string _in){
		float result = 0f;
		result = Convert_in_mm (Tools.TrimStringToFloat_float (_in));
		return result;
	}
	public static float Convert_in_mm(float _in){
		float result = 0f;
		float temp = _in / cm_in_multiply * 10f;
		result = temp;
		return result;
	}

	/// <summary>
	/// Converts the mm in.
	/// </summary>
	/// <returns>The in from mm.</returns>
	/// <param name="_mm">Mm.</param>
	public static float Convert_mm_in(string _mm){
		float result = 0f;
		result = Convert_mm_in (Tools.TrimStringToFloat_float (_mm));
		return result;
	}
	public static float Convert_mm_in(float _mm){
		float result = 0f;
		float temp = _mm * (cm_in_multiply / 10f);
		result = temp;
		return result;
	}




	/// <summary>
	/// Обычный множитель для квадратных метров в футы
	/// http://unitco.ru/metr2_vs_kv-fut/
	/// </summary>
	public static float sqm_sqft_multiply = 10.763529f;

	/// <summary>
	/// Перевод квадратных метров в футы
	/// http://unitco.ru/metr2_vs_kv-fut/
	/// </summary>
	/// <returns>The sqft from sqm.</returns>
	/// <param name="_sqm">Sqm.</param>
	public static float Convert_sqm_sqft(string _sqm){
		float result = 0f;
		result = Convert_sqm_sqft (Tools.TrimStringToFloat_float (_sqm));
		return result;
	}
	public static float Convert_sqm_sqft(float _sqm){
		float result = 0f;
		float temp = _sqm * sqm_sqft_multiply;
		result = temp;
		return result;
	}

	/// <summary>
	/// Перевод квадратных футов в метры
	/// http://unitco.ru/kv-fut_vs_metr2/
	/// </summary>
	/// <returns>The sqm from sqft.</returns>
	/// <param name="_sqft">Sqft.</param>
	public static float Convert_sqft_sqm(string _sqft){
		float result = 0f;
		result = Convert_sqft_sqm (Tools.TrimStringToFloat_float (_sqft));
		return result;
	}
	public static float Convert_sqft_sqm(float _sqft){
		float result = 0f;
		float temp = _sqft / sqm_sqft_multiply;
		result = temp;
		return result;
	}

	/// <summary>
	/// Обычный множитель для литров в галлоны.
	/// http://unitco.ru/litr_vs_galon/
	/// </summary>
	public static float l_gal_multiply = 0.26417187f;

	/// <summary>
	/// Перевод литров в галлоны
	/// http://unitco.ru/litr_vs_galon/
	/// </summary>
	/// <returns>The gal from l.</returns>
	/// <param name="_l">L.</param>
	public static float Convert_l_gal(string _l){
		float result = 0f;
		result = Convert_l_gal (Tools.TrimStringToFloat_float (_l));
		return result;
	}
	public static float Convert_l_gal(float _l){
		float result = 0f;
		float temp = _l * l_gal_multiply;
		result = temp;
		return result;
	}

	/// <summary>
	/// Перевод галлонов в литры
	/// </summary>
	/// <returns>The l from gal.</returns>
	/// <param name="_gal">Gal.</param>
	public static float Convert_gal_l(string _gal){
		float result = 0f;
		result = Convert_gal_l (Tools.TrimStringToFloat_float (_gal));
		return result;
	}
	public static float Convert_gal_l(float _gal){
		float result = 0f;
		float temp = _gal / l_gal_multiply;
		result = temp;
		return result;
	}




	#region Conver from sqm

	public static float GetSquare_from_sqm (float _value, Units _targetUnits){
		float square = 0f;
		
		if (General.measurementSystem == MeasurementSystem.Metric) {
			square = _value;
		}
		else if (General.measurementSystem == MeasurementSystem.ImperialDecimal || 
			General.measurementSystem == MeasurementSystem.ImperialFractal) {
			if (_targetUnits == Units.sqft)
				square = Convert_sqm_sqft (_value);
		}
		return square;
	}

	#endregion


	#region Convert from l

	public static float GetVolume_from_l (float _value, Units _targetUnits){
		float volume = 0f;
		if (General.measurementSystem == MeasurementSystem.Metric) {
			volume = _value;
		}
		else if (General.measurementSystem == MeasurementSystem.ImperialDecimal || 
			General.measurementSystem == MeasurementSystem.ImperialFractal) {
			if (_targetUnits == Units.gal)
				volume = Convert_l_gal (_value);
		}
		return volume;
	}

	#endregion


	#region Convert from kg

	public static float GetWeight_from_kg (float _value, Units _targetUnits){
		float weight = 0f;
		if (General.measurementSystem == MeasurementSystem.Metric) {
			weight = _value;
		}
		else if (General.measurementSystem == MeasurementSystem.ImperialDecimal || 
			General.measurementSystem == MeasurementSystem.ImperialFractal) 
		{
			if (_targetUnits == Units.lb)
				weight = Convert_kg_pd (_value);
		}
		return weight;
	}

	#endregion


	#region Convert from m

	public static float GetLength_from_m (float _value, Units _targetUnits){
		float length = 0f;
		if (General.measurementSystem == MeasurementSystem.Metric) {
			length = _value;
		}
		else if (General.measurementSystem == MeasurementSystem.ImperialDecimal || 
			General.measurementSystem == MeasurementSystem.ImperialFractal) {
			if (_targetUnits == Units.ft)
				length = Convert_m_ft (_value);
		}
		return length;
	}

	#endregion


	#region Convert from cm

	public static float GetLength_from_cm (float _value, Units _targetUnits){
		float length = 0;
		if(General.measurementSystem == MeasurementSystem.Metric)
		{
			length = _value;
		}
		else if((General.measurementSystem == MeasurementSystem.ImperialDecimal) ||
			(General.measurementSystem == MeasurementSystem.ImperialFractal))
		{
			if(_targetUnits == Units.inch)
				length = Convert_cm_in(_value);
		}
		return length;
	}

	#endregion


	#region Convert from mm

	public static float GetLength_from_mm (float _value, Units _targetUnits){
		float length = 0;
		if(General.measurementSystem == MeasurementSystem.Metric)
		{
			length = _value;
		}
		else if((General.measurementSystem == MeasurementSystem.ImperialDecimal) ||
			(General.measurementSystem == MeasurementSystem.ImperialFractal))
		{
			if(_targetUnits == Units.inch)
				length = Convert_mm_in(_value);
		}
		return length;
	}

	#endregion


	#region Convert from inch

	public static float GetLength_from_inch (float _value, Units _targetUnits){
		float length = 0;
		if(General.measurementSystem == MeasurementSystem.Metric)
		{
			length = _value;
		}
		else if((General.measurementSystem == MeasurementSystem.ImperialDecimal) ||
			(General.measurementSystem == MeasurementSystem.ImperialFractal))
		{
			if(_targetUnits == Units.mm)
				length = Convert_in_mm(_value);
			if(_targetUnits == Units.cm)
				length = Convert_in_cm(_value);

		}
		return length;
	}

	#endregion


	#region Convert to string

	public static string GetStringFromFloat (float _value, int _countForMetric, int _countForImperialDecimal, int _countForImperialFractal = 32){
		string value = string.Empty;
		if(General.measurementSystem == MeasurementSystem.Metric)
			value = _value.ToString("f"+_countForMetric.ToString());
		else if(General.measurementSystem == MeasurementSystem.ImperialDecimal)
			value = _value.ToString("f"+_countForImperialDecimal.ToString());
		else if(General.measurementSystem == MeasurementSystem.ImperialFractal){
			int number = Mathf.FloorToInt(_value);
			float originCount = (_value-number);
			int count = Mathf.FloorToInt(originCount * _countForImperialFractal);
			value = 
				((number != 0 || _value == 0f)?number.ToString():string.Empty) +
				((number != 0 && !Tools.Apr_01(count, 0f))?" ":string.Empty) +
				((!Tools.Apr_01(count, 0f))?count.ToString()+"/"+_countForImperialFractal.ToString():string.Empty);
		}

		return value;
	}

	#endregion
}




/// <summary>
/// Приклеить к float строку.
/// </summary>
public class Floatostring{
	public float valueA;
	public string valueB = string.Empty;
	public string valueC = string.Empty;

	public Floatostring(){}

	public Floatostring(float _a, string _b, string _c){
		valueA = _a;
		valueB = _b;
		valueC = _c;
	}

}
