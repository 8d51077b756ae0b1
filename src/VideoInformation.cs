/*
 * Pulls the duration, codec name, resolution and frame rate out of a probe's text report; any
 * value that is not found keeps its default.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

public class VideoInformation
{
    public float duration = 0f;
    public float fps = 0f;
    public Vector2 resolution = Vector2.zero;
    public string type = "";

    public void ParseData(string info)
    {
        //  Duration

        string time = Regex.Replace(info, @"^.*Duration\:\s*", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        if (!String.IsNullOrEmpty(time))
        {
            // The pattern above keeps only what follows the last "Duration:". For example,
            // "00:01:02.50, start" gives (0*60+1)*60+2.5 = 62.5 s.
            string[] parts = Regex.Split(time, ",");
            string[] timeParts = Regex.Split(parts[0], ":");
            // The probe writes a decimal point whatever the locale, like "02.50".
            duration = (int.Parse(timeParts[0]) * 60 + int.Parse(timeParts[1])) * 60 + float.Parse(timeParts[2], CultureInfo.InvariantCulture);
        }
        //Video type and resolution

        String vid = Regex.Replace(time, @"^.*Video\:\s*", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        if (!String.IsNullOrEmpty(vid))
        {
            string[] vids = Regex.Split(vid, " ");
            type = vids[0];
        }

        // Each side needs three to five digits: "1920x1080" gives (1920, 1080), but "64x64" is
        // skipped.
        Match match = Regex.Match(vid, @".*\s+([0-9]{3,5}x[0-9]{3,5}).*", RegexOptions.IgnoreCase);

        if (match.Success)
        {
            string[] res = Regex.Split(match.Groups[1].ToString(), "x");
            resolution = new Vector2(float.Parse(res[0]), float.Parse(res[1]));
        }

        // A whole or fractional number before "fps" matches, so "29.97 fps" yields 29.97.
        match = Regex.Match(vid, @"^.*\s+([0-9.]+)\s+fps", RegexOptions.IgnoreCase);

        // The pattern lacks the Singleline flag, so its ^.* stops at a newline; a frame rate
        // counts only if it is on the first line after "Video:".
        if (match.Success)
        {
            fps = float.Parse(match.Groups[1].ToString(), CultureInfo.InvariantCulture);
        }
    }

}
