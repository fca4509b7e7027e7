/*
 * Checks the archiver's XML records and their helpers. Each record type is read and written back
 * in compact form and must reproduce its input exactly. Other tests check the defaults of an empty
 * element, nil output for a missing nullable, the GE unit's camera bit mask and encoder list,
 * parsing and ordering of Bosch base operation mode tuples, and Sony ApplyVideoPreset picking a
 * resolution from the supported list. All serialization goes through SerializationHelper.
 */
using System;
using System.Collections.Generic;
using Lantedor.Archiver.Common.CompressionConfig;
using Lantedor.Archiver.Common.UnitXmlCaps;
using Lantedor.Archiver.Common.UnitXmlConfig;
using Lantedor.Archiver.Common.VideoStreamXmlCaps;
using Lantedor.Archiver.Common.VideoXmlCaps;
using Lantedor.Archiver.Common.VideoXmlConfig;
using Lantedor.Serialization;
using Lantedor.Synergis.Common.Config.Enumerations;
using Xunit;

namespace Lantedor.Tests
{
    public class Part009Tests
    {
        /// <summary>
        /// Deserializes to T, then writes compact XML for typeof(T); the output equals the input
        /// only if element names, order and value formatting all survive.
        /// </summary>
        private static string RoundTrip<T>(string xml)
        {
            return SerializationHelper.SerializeToCompactXml(SerializationHelper.Deserialize<T>(xml), typeof(T));
        }

        /// <summary>
        /// Each row pairs a closed RoundTrip cast to Func, so a generic method can be passed as
        /// theory data, with its sample XML.
        /// </summary>
        public static IEnumerable<object[]> Records()
        {
            yield return new object[] { (Func<string, string>)RoundTrip<PanasonicUnitXmlCaps>, "<PanasonicUnitXmlCaps><CodecH264Supported>1</CodecH264Supported><CodecMjpegSupported>0</CodecMjpegSupported><CodecMpeg4Supported>1</CodecMpeg4Supported><AudioOutputSupported>0</AudioOutputSupported><SuppUnitConn>3</SuppUnitConn><AutoPanSupported>true</AutoPanSupported><AutoTrackingCameraHeightSupported>false</AutoTrackingCameraHeightSupported><AutoTrackingSupported>true</AutoTrackingSupported><AutoTrackingCameraHeightList>2.5;3</AutoTrackingCameraHeightList><Supported_Bitrates>512;1024</Supported_Bitrates><AutoTrackingSelfReturnList>10;30</AutoTrackingSelfReturnList><MegaSDSupported>0</MegaSDSupported><PosAdjust360Supported>1</PosAdjust360Supported><MegaSDFaceDetectionSupported>0</MegaSDFaceDetectionSupported></PanasonicUnitXmlCaps>" };
            yield return new object[] { (Func<string, string>)RoundTrip<SonyUnitXmlConfigUnitXmlConfig>, "<SonyUnitXmlConfigConfig><ActiveEncoders>3</ActiveEncoders><ProtocolVersion>2</ProtocolVersion><NbImgCodec>3</NbImgCodec><Codecs1>2</Codecs1><Codecs2>1</Codecs2><Codecs3>1</Codecs3><TamperingSupported>true</TamperingSupported><VmfSupported>false</VmfSupported></SonyUnitXmlConfigConfig>" };
            yield return new object[] { (Func<string, string>)RoundTrip<PelcoVideoXmlCaps>, "<PelcoVideoXmlCaps><PTZConfigurationSupp>1</PTZConfigurationSupp><PTZSupp>0</PTZSupp><PalList>0;1</PalList></PelcoVideoXmlCaps>" };
            yield return new object[] { (Func<string, string>)RoundTrip<AxisVideoStreamXmlCaps>, "<AxisVideoStreamXmlCaps><Mp4PL>2</Mp4PL><H264Profiles>main</H264Profiles><Mp4VOT>1</Mp4VOT><PalList>0</PalList><ConstRateSup>0</ConstRateSup></AxisVideoStreamXmlCaps>" };
            // Several roots, such as this one, differ from the class names, and the round trip
            // must write them back unchanged.
            yield return new object[] { (Func<string, string>)RoundTrip<GEVideoXmlConfigVideoXmlConfig>, "<GEVideoXMLCfg><RecUnitGUID>6f9619ff-8b86-d011-b42d-00c04fc964ff</RecUnitGUID><UnitInputNumber>4</UnitInputNumber></GEVideoXMLCfg>" };
            // Values like InFlt and CompMd are text and must be written back as the same names.
            yield return new object[] { (Func<string, string>)RoundTrip<VerintH264CompressionConfig>, "<SSH264><ResolutionX>704</ResolutionX><ResolutionY>480</ResolutionY><ResolutionXPal>704</ResolutionXPal><ResolutionYPal>576</ResolutionYPal><IsImageCropped>true</IsImageCropped><OmnicastValue>2</OmnicastValue><Brt>1200</Brt><Frt>15</Frt><Qtz>6</Qtz><InFlt>Medium</InFlt><KeyInt>30</KeyInt><BrtCtrl>1</BrtCtrl><CompMd>Sm4</CompMd><KeyIntFr>1</KeyIntFr></SSH264>" };
        }

        [Theory]
        [MemberData(nameof(Records))]
        public void Record_RoundTripsItsXml(Func<string, string> roundTrip, string xml)
        {
            // Byte-for-byte comparison, so any reordering or reformatting fails.
            Assert.Equal(xml, roundTrip(xml));
        }

        [Fact]
        public void EmptyElement_GivesTheDefaults()
        {
            // An element with no children gives 352, 240, 17, 384 and Constant.
            VivotekMPEG4CompressionConfig config = SerializationHelper.Deserialize<VivotekMPEG4CompressionConfig>("<VivoMp4/>");
            Assert.Equal(new object[] { 352, 240, 17, 384, Lantedor.Archiver.Common.Enums.BitRateMode.Constant },
                new object[] { config.ResolutionX, config.ResolutionY, config.OmnicastValue, config.BitRate, config.BitRateMode });
        }

        [Fact]
        public void PelcoCaps_WithoutPtzSupp_WritesNilAndFallsBackToTheConfigurationFlag()
        {
            // The input has no PTZSupp, so the compact writer emits it as a nil element; reading
            // that back gives null, and PTZSupported then follows PTZConfigurationSupp, which is
            // 1.
            string xml = RoundTrip<PelcoVideoXmlCaps>("<PelcoVideoXmlCaps><PTZConfigurationSupp>1</PTZConfigurationSupp></PelcoVideoXmlCaps>");
            PelcoVideoXmlCaps caps = SerializationHelper.Deserialize<PelcoVideoXmlCaps>(xml);
            Assert.Contains(":nil=\"true\"", xml);
            Assert.Null(caps.PTZSupp);
            Assert.True(caps.PTZSupported);
        }

        [Fact]
        public void GeCameraMask_SetsAndTestsOneBit_OutOfRangeNumbersShareBit31()
        {
            // Camera n sets bit n: camera 2 gives 0x4, and camera 40, beyond the 32 bits, sets bit
            // 31, giving 0x80000004. The number -1 also reads bit 31, and clearing camera 2 leaves
            // only 0x80000000.
            var config = new GEUnitXmlConfigUnitXmlConfig { CameraEnable = 0 };
            config.SetCameraEnable(2, true);
            Assert.True(config.IsCameraEnabled(2));
            Assert.False(config.IsCameraEnabled(3));
            config.SetCameraEnable(40, true);
            Assert.Equal(0x80000004u, config.CameraEnable);
            Assert.True(config.IsCameraEnabled(-1));
            config.SetCameraEnable(2, false);
            Assert.Equal(0x80000000u, config.CameraEnable);
        }

        [Fact]
        public void GeExternalEncoders_GrowTheListAndOverwriteInPlace()
        {
            var config = new GEUnitXmlConfigUnitXmlConfig();
            Guid first = Guid.NewGuid(), second = Guid.NewGuid();
            // Setting entry 3 on an empty list pads it: an empty entry 1, then Guid.Empty, then
            // the new GUID, joined by semicolons.
            config.SetExternalEncoder(3, first);
            Assert.Equal(";" + Guid.Empty + ";" + first, config.ExternalEncodersList);
            // Entry 1 is overwritten in place, and entry 4, past the end of the list, reads as
            // Guid.Empty.
            config.SetExternalEncoder(1, second);
            Assert.Equal(new[] { second, Guid.Empty, first, Guid.Empty },
                new[] { config.GetExternalEncoder(1), config.GetExternalEncoder(2), config.GetExternalEncoder(3), config.GetExternalEncoder(4) });
        }

        [Fact]
        public void GeExternalEncoder_InvalidEntryGivesEmpty_NumberZeroThrows()
        {
            var config = new GEUnitXmlConfigUnitXmlConfig { ExternalEncodersList = "not-a-guid" };
            // An entry that does not parse as a GUID reads as Guid.Empty, while number 0 throws
            // IndexOutOfRangeException, so numbers start at 1.
            Assert.Equal(Guid.Empty, config.GetExternalEncoder(1));
            Assert.Throws<IndexOutOfRangeException>(() => config.GetExternalEncoder(0));
        }

        [Fact]
        public void BaseOpModeTuple_ParsesNamesAndNumbers_WritesNumbers()
        {
            // The string is "Stream1,Stream2" by member name; one part alone throws
            // IndexOutOfRangeException and an unknown name throws ArgumentException.
            var tuple = new BaseOpModeTuple("ModeSd,Mode720P60");
            Assert.Equal(BoschBaseOpModeType.ModeSd, tuple.Stream1);
            Assert.Equal(BoschBaseOpModeType.Mode720P60, tuple.Stream2);
            // ToString writes numbers, and parsing them back must compare equal to the original.
            Assert.Equal(0, tuple.CompareTo(new BaseOpModeTuple(tuple.ToString())));
            Assert.Throws<IndexOutOfRangeException>(() => new BaseOpModeTuple("ModeSd"));
            Assert.Throws<ArgumentException>(() => new BaseOpModeTuple("ModeSd,Mode4K"));
        }

        [Fact]
        public void BaseOpModeTuples_SortByStream1ThenStream2()
        {
            var tuples = new List<BaseOpModeTuple>
            {
                new BaseOpModeTuple(BoschBaseOpModeType.ModeHD_5MP, BoschBaseOpModeType.ModeCopy),
                new BaseOpModeTuple(BoschBaseOpModeType.ModeSd, BoschBaseOpModeType.Mode720P),
                new BaseOpModeTuple(BoschBaseOpModeType.ModeSd, BoschBaseOpModeType.ModeCompat),
            };
            // Sorting uses Stream1 then Stream2 in enum order, not name order: ModeCompat comes
            // before Mode720P even though "Mode7" sorts first by text.
            tuples.Sort();
            Assert.Equal("ModeSd,ModeCompat ModeSd,Mode720P ModeHD_5MP,ModeCopy",
                string.Join(" ", tuples.ConvertAll(t => t.Stream1 + "," + t.Stream2)));
            Assert.True(BoschBaseOpModeType.ModeSD_ROI_PTZ.IsLessThan720p());
            Assert.False(BoschBaseOpModeType.Mode720PSKIP3.IsLessThan720p());
        }

        /// <summary>
        /// Baseline config whose CurrRes of 7 is the only value the preset tests expect to change.
        /// </summary>
        private const string SonyConfig = "<SonyVideoXMLCfg><OpMode>1</OpMode><PtzCoax>1</PtzCoax><CurrRes>7</CurrRes><Tampering>2</Tampering><VmfEvents>0</VmfEvents><Wdr>1</Wdr><Xdnr>3</Xdnr></SonyVideoXMLCfg>";

        /// <summary>
        /// Wraps a comma-separated resolution list in a caps element and applies the preset to the
        /// baseline config, always passing 30 as the fourth argument.
        /// </summary>
        private static string Apply(string supportedResolutions, ResolutionPreset preset)
        {
            string caps = "<SonyVideoXmlCaps><SuppRes>" + supportedResolutions + "</SuppRes></SonyVideoXmlCaps>";
            return SonyVideoXmlConfigVideoXmlConfig.ApplyVideoPreset(caps, SonyConfig, preset, 30);
        }

        private static string WithResolution(int resolution)
        {
            // Builds the expected result: the baseline with only CurrRes replaced.
            return SonyConfig.Replace("<CurrRes>7<", "<CurrRes>" + resolution + "<");
        }

        [Fact]
        public void ApplyVideoPreset_PicksHighestBelow10AndAtMost1_KeepingTheOtherSettings()
        {
            // With 1, 12 and 5, High takes the largest (12), Medium the largest below 10 (5), and
            // Low one at most 1 (1).
            Assert.Equal(WithResolution(12), Apply("1,12,5", ResolutionPreset.HighResolution));
            Assert.Equal(WithResolution(5), Apply("1,12,5", ResolutionPreset.MediumResolution));
            Assert.Equal(WithResolution(1), Apply("1,12,5", ResolutionPreset.LowResolution));
        }

        [Fact]
        public void ApplyVideoPreset_WithoutMatch_FallsBackToLowest_WithEmptyCapsKeepsTheConfig()
        {
            // With 15, an empty entry and 12, no value is below 10, so Medium falls back to the
            // lowest, 12; with 15 and 12, Low likewise gets 12.
            Assert.Equal(WithResolution(12), Apply("15,,12", ResolutionPreset.MediumResolution));
            Assert.Equal(WithResolution(12), Apply("15,12", ResolutionPreset.LowResolution));
            // With no supported resolutions the config comes back unchanged.
            Assert.Equal(SonyConfig, Apply("", ResolutionPreset.HighResolution));
        }

        [Fact]
        public void ApplyVideoPreset_WithoutConfig_StartsFromTheDefaults()
        {
            // A null config starts from defaults; only CurrRes takes the single supported value,
            // 3, and the remaining fields hold the default values shown.
            string xml = SonyVideoXmlConfigVideoXmlConfig.ApplyVideoPreset("<SonyVideoXmlCaps><SuppRes>3</SuppRes></SonyVideoXmlCaps>", null, ResolutionPreset.LowResolution, 30);
            Assert.Equal("<SonyVideoXMLCfg><OpMode>0</OpMode><PtzCoax>0</PtzCoax><CurrRes>3</CurrRes><Tampering>2</Tampering><VmfEvents>1</VmfEvents><Wdr>1</Wdr><Xdnr>3</Xdnr></SonyVideoXMLCfg>", xml);
        }
    }
}
