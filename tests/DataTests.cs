/*
 * Checks three conversions without a scene: hex strings to and from colours, ffprobe JSON into
 * ProbeInfo, and a licensing reply dictionary onto a LicenseResponse through
 * JsonApi.ParseAttributes.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;
using ZalroTor.JsonApi;
using ZalroTor.License;

public class DataTests : Fresh
{
    [Fact]
    public void HexReadsShortAndAlphaFormsAndWritesTruncatedChannels()
    {
        Assert.Equal(new Color32(0, 0, 255, 255), (Color32)HEXConverter.hexToColor("FF"));
        Assert.Equal(new Color32(16, 32, 48, 64), (Color32)HEXConverter.hexToColor("#10203040"));
        // 0.5 × 255 = 127.5, truncated to 127, which is 7F.
        Assert.Equal("7F00FF", HEXConverter.colorToHex(new Color(0.5f, 0f, 1f)));
    }

    [Fact]
    public void ProbeOutputWithNumbersAsStringsIsRead()
    {
        // duration_ts exceeds Int32.MaxValue, and is_avc, sample_rate and duration arrive as
        // strings; the reply must still parse.
        var json = "{\"streams\":[{\"index\":0,\"codec_type\":\"video\",\"width\":640,\"height\":360,\"is_avc\":\"true\",\"duration_ts\":99999999999}," +
                   "{\"index\":1,\"codec_type\":\"audio\",\"sample_rate\":\"44100\"}],\"format\":{\"duration\":\"12.500000\",\"nb_streams\":2}}";
        var info = JsonUtility.FromJson<ProbeInfo>(json);
        Assert.Equal(2, info.streams.Count);
        Assert.Equal(640, info.streams[0].width);
        // Under a locale with a decimal comma, too.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        // Duration comes from the string "12.500000", so it must parse with a dot even where the
        // culture uses a comma.
        try { Assert.Equal(12.5f, info.format.Duration); }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void SoftsaleReplyMapsOntoLicenseResponse()
    {
        var reply = (IDictionary<string, object>)MiniJSON.Json.Deserialize("{\"code\":\"license_not_found\",\"message\":\"not found\",\"next_check\":3}");
        var response = new LicenseResponse("KEY");
        // The snake_case keys land on Code, Message and NextCheck, with the code text mapped to
        // its enum member.
        JsonApi.ParseAttributes(reply, response, typeof(LicenseResponse));
        Assert.Equal(LicenseResponseStatus.LICENSE_NOT_FOUND, response.Code);
        Assert.Equal("not found", response.Message);
        Assert.Equal(3, response.NextCheck);
    }
}
