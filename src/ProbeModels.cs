/*
 * Plain serializable classes that match the JSON ffprobe prints with -show_format -show_streams,
 * filled by JsonUtility in VideoConverter. Field names must equal the JSON keys, and keys absent
 * from the output leave the field at its default. Numbers that ffprobe prints as quoted strings,
 * such as duration and bit_rate, are kept as strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

[Serializable]
public class ProbeDisposition
{
    /// <summary>
    /// default is a C# keyword, so the field takes another name, and the attribute records default
    /// as its former serialized name.
    /// </summary>
    [UnityEngine.Serialization.FormerlySerializedAs("default")]
    public int defaultDisposition = 0;
    public int dub = 0;
    public int original = 0;
    public int comment = 0;
    public int lyrics = 0;
    public int karaoke = 0;
    public int forced = 0;
    public int hearing_impaired = 0;
    public int visual_impaired = 0;
    public int clean_effects = 0;
    public int attached_pic = 0;
}

[Serializable]
public class ProbeFormat
{
    public string filename = "";
    public int nb_streams = 0;
    public int nb_programs = 0;
    public string format_name = "";
    public string format_long_name = "";
    public string start_time = "";
    public string duration = "";
    public string size = "";
    public string bit_rate = "";
    public int probe_score = 0;
    /// <summary>
    /// Private, so JsonUtility does not fill it; it caches the parsed duration, with 0 meaning not
    /// yet parsed.
    /// </summary>
    private float durationInSeconds = 0;
    public ProbeTags tags = new ProbeTags();
    public float Duration
    {
        get
        {
            // A duration of 0, or one that fails to parse, stays 0, so the parse is retried on
            // every read; "12.500000" yields 12.5.
            if (durationInSeconds == 0)
            {
                // The probe writes a decimal point whatever the locale, like "12.5".
                float.TryParse(duration, NumberStyles.Float, CultureInfo.InvariantCulture, out durationInSeconds);
            }

            return durationInSeconds;
        }
    }
}

[Serializable]
public class ProbeInfo
{
    /// <summary>
    /// VideoConverter searches this list for an audio stream before converting.
    /// </summary>
    public List<ProbeStream> streams = new List<ProbeStream>();
    public ProbeFormat format = new ProbeFormat();
}

[Serializable]
public class ProbeStream
{
    public int index = 0;
    public string codec_name = "";
    public string codec_long_name = "";
    public string profile = "";
    public string codec_type = "";
    public string codec_time_base = "";
    public string codec_tag_string = "";
    public string codec_tag = "";

    /// <summary>
    /// Picture fields, filled for video streams; the sample and channel fields below are filled for
    /// audio streams.
    /// </summary>
    public int width = 0;
    public int height = 0;
    public int coded_width = 0;
    public int coded_height = 0;
    public int has_b_frames = 0;
    public string sample_aspect_ratio = "";
    public string display_aspect_ratio = "";
    public string pix_fmt = "";
    public int level = 0;
    public string color_range = "";
    public string color_space = "";
    public string color_transfer = "";
    public string color_primaries = "";
    public string chroma_location = "";
    public string timecode = "";
    public int refs = 0;
    public bool is_avc = true;
    public string nal_length_size = "";

    public string sample_fmt = "";
    public int sample_rate = 0;
    public int channels = 0;
    public string channel_layout = "";
    public int bits_per_sample = 0;

    public string id = "";
    public string r_frame_rate = "";
    public string avg_frame_rate = "";
    public string time_base = "";
    public int start_pts = 0;
    public string start_time = "";
    public int duration_ts = 0;
    public string duration = "";
    public string bit_rate = "";
    public string max_bit_rate = "";
    public string bits_per_raw_sample = "";
    public string nb_frames = "";
    public string nb_read_frames = "";
    public string nb_read_packets = "";
    private ProbeDisposition disposition = new ProbeDisposition();
    private ProbeTags tags = new ProbeTags();
}

[Serializable]
public class ProbeTags
{
    public string title = "";
    public string major_brand = "";
    public string minor_version = "";
    public string compatible_brands = "";
    public string creation_time = "";
    public string language = "";
    public string handler_name = "";
    public string encoder = ""; 
}
