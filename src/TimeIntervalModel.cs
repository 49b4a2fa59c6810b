/*
 * Carries a span split into years, months, days, hours, minutes and seconds, with no normalizing
 * between units, and converts it to and from a flat JSON object with one key per unit. ToJson
 * writes each value as a quoted string, and FromJson reads each value through its text form, so
 * ToJson's own output parses back.
 */
using System.Collections.Generic;
using fastJSON;

public class TimeIntervalModel
{
    public int Years { get; set; }
    public int Months { get; set; }
    public int Days { get; set; }
    public int Hours { get; set; }
    public int Minutes { get; set; }
    public int Seconds { get; set; }

    /// <summary>
    /// Returns false for empty input, input that is not a JSON object, a missing key, or a value
    /// that does not parse as int; a null value throws on ToString and is caught as false. Fields
    /// are set one at a time, so a failure at "hours" leaves Years, Months and Days already
    /// changed.
    /// </summary>
    public bool FromJson( string json )
    {
        if (!string.IsNullOrEmpty( json ))
        {
            try
            {
                var parseResult = fastJSON.JSON.Parse(json) as Dictionary<string, object>;
                if( parseResult != null && parseResult.ContainsKey("years") && parseResult.ContainsKey( "months" ) && parseResult.ContainsKey( "days" ) && parseResult.ContainsKey( "hours" ) && parseResult.ContainsKey( "minutes" ) && parseResult.ContainsKey( "seconds" ))
                {
                    int years;
                    if (int.TryParse(parseResult["years"].ToString(), out years))
                        Years = years;
                    else
                        return false;

                    int months;
                    if (int.TryParse(parseResult["months"].ToString(), out months))
                        Months = months;
                    else
                        return false;

                    int days;
                    if (int.TryParse(parseResult["days"].ToString(), out days))
                        Days = days;
                    else
                        return false;

                    int hours;
                    if (int.TryParse(parseResult["hours"].ToString(), out hours))
                        Hours = hours;
                    else
                        return false;

                    int minutes;
                    if (int.TryParse(parseResult["minutes"].ToString(), out minutes))
                        Minutes = minutes;
                    else
                        return false;

                    int seconds;
                    if (int.TryParse(parseResult["seconds"].ToString(), out seconds))
                        Seconds = seconds;
                    else
                        return false;

                    return true;

                } else
                    return false;
            } catch (System.Exception)
            {
                return false;
            }
        } else
            return false;
    }

    /// <summary>
    /// Serialize this object into a string format
    /// </summary>
    public string ToJson()
    {
        // Each value is quoted, so Years 2 and Seconds -5 give "years":"2" and "seconds":"-5".
        return "{\"years\":\"" + Years + "\",\"months\":\"" + Months + "\",\"days\":\"" + Days + "\",\"hours\":\"" + Hours + "\",\"minutes\":\"" + Minutes + "\",\"seconds\":\"" + Seconds + "\"}";
    }
}
