/*
 * Runs modules in a process of their own and checks how their results come back: through the
 * result callback event, through the history and latest-result queries, and through typed result
 * classes that the result manager fills by property name. The constructor adds a module, sets its
 * inputs and a parameter, and adds a second module that it disables. The tests then run the
 * process and read results back. Each test counts executions from 1, because the process field is
 * initialized again for each test instance. The last test reads enable, load, running, error and
 * export states of the same modules.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using static VM.PlatformSDKCS.Tests.SolutionTests;

namespace VM.PlatformSDKCS.Tests
{
    /// <summary>
    /// Module results: the callback event, the history queries and the typed result classes.
    /// </summary>
    public class ResultTests
    {
        /// <summary>
        /// One SDK object serves every test in the class; each test works in its own process so
        /// that results and execute counts do not mix between tests.
        /// </summary>
        private static readonly ServerSDKManager Sdk = ServerSDKManager.serverSDKManager;

        /// <summary>A typed result class, as a caller writes one: outputs are properties named as the results.</summary>
        public class CircleResult : CModuleResultBase
        {
            /// <summary>
            /// Filled from the "Count" input, which holds two ints.
            /// </summary>
            public List<int> Count { get; set; } = new List<int>();
            public float Score { get; set; }
            public string Label { get; set; } = "";
            /// <summary>
            /// Filled from the "CenterX" and "CenterY" inputs, not from an entry named "Center".
            /// </summary>
            public PointF Center { get; set; } = new PointF();
            /// <summary>
            /// Filled from the "InImage" entry together with its width and height entries.
            /// </summary>
            public ImageBaseData InImageCom { get; set; } = new ImageBaseData();
        }

        /// <summary>
        /// The pixel bytes of every input image; the tests compare results against this array.
        /// </summary>
        private static readonly byte[] Pixels = { 1, 2, 3, 4 };
        /// <summary>
        /// Runs before the constructor, so Add already has a process to put modules in.
        /// </summary>
        private readonly uint process = Sdk.mProcessManager.SyncAddOneProcess("Results").nProcessID;
        private readonly uint module, disabled;

        /// <summary>
        /// Adds a module of the given type name with the given display name to this test's process
        /// and returns its id.
        /// </summary>
        private uint Add(string type, string name)
        {
            return Sdk.mModuleManager.SyncAddOneModule(new ImvsSdkDefine.IMVS_SYNC_ADD_ONE_MODULE_INFO { nProcessID = process, strModuleName = type, strDisplayName = name }).nModuleID;
        }

        /// <summary>A process of its own with a module whose inputs and parameters are set as a caller sets them, and a disabled module.</summary>
        public ResultTests()
        {
            module = Add("IMVSCircleFindModu", "Circle");
            disabled = Add("IMVSBlobFindModu", "Blob");
            // Disables the Blob module, so it never runs: its history stays empty, and the
            // enable-state query reports 0 for it.
            Sdk.mModuleManager.EnableModule(disabled, 0);
            var param = new CModuleParamBase(module);
            // The callback test expects the result entries in the order the inputs are set here,
            // with Mode last.
            param.SetInputInt("Count", new[] { 7, -3 });
            param.SetInputFloat("Score", new[] { 0.75f });
            param.SetInputFloat("CenterX", new[] { 1.5f });
            param.SetInputFloat("CenterY", new[] { -2f });
            // Two strings are set; a typed string property takes only the first, "ok".
            param.SetInputString("Label", new[] { new InputStringData { strValue = "ok" }, new InputStringData { strValue = "second" } });
            var image = new ImageBaseData { ImageData = Pixels, DataLen = 4, Width = 2, Height = 2 };
            // One image input turns into four entries: InImageWidth, InImageHeight,
            // InImagePixelFormat and InImage.
            param.SetInputImage(new InputImageData(image));
            // Points at the image's pixel memory but takes only 2 bytes, so the result holds bytes
            // 1 and 2, written as the hex text "0102".
            param.SetInputBytes("Blob", new BytesData { nDataLen = 2, pData = image.ImageDataPtr });
            // Mode is a module parameter, not an input, and is reported as a string entry after
            // the inputs.
            Sdk.mModuleManager.SetParamValue(module, "Mode", "fast");
        }

        [Fact]
        public void RunReportsEachInputAndParameterThroughTheCallbackEvent()
        {
            // The handler is removed right after the run, so it collects results from this one run
            // only.
            var results = new List<ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX_Data>();
            ModuleResultExDataCallBack onResult = results.Add;
            Sdk.mModuleManager.OnModuleResultCallBack += onResult;
            // SyncExecuteOnce returns only after the run has ended, so the callback has fired by
            // the next line.
            Sdk.mProcessManager.SyncExecuteOnce(process);
            Sdk.mModuleManager.OnModuleResultCallBack -= onResult;

            var result = Assert.Single(results);
            // Expected in order: module id, process id, execute count 1 (the first run of a new
            // process) and status 1.
            Assert.Equal(new uint[] { module, process, 1, 1 }, new[] { result.nModuleID, result.nProcessID, result.nExecuteCount, result.nStatus });
            // ToDictionary throws on a repeated name, so this also checks that each entry name is
            // unique; the key order asserted next is the order in which the entries came.
            var entries = result.pInfo.ToDictionary(e => e.strParamName);
            Assert.Equal(new[] { "Count", "Score", "CenterX", "CenterY", "Label", "InImageWidth", "InImageHeight", "InImagePixelFormat", "InImage", "Blob", "Mode" }, entries.Keys);
            Assert.Equal(new[] { 7, -3 }, entries["Count"].pIntValue);
            Assert.Equal(new[] { 0.75f }, entries["Score"].pFloatValue);
            Assert.Equal(new[] { "ok", "second" }, entries["Label"].pStringValue.Select(s => s.strValue));
            Assert.Equal(new[] { 2, 2 }, new[] { entries["InImageWidth"].pIntValue[0], entries["InImageHeight"].pIntValue[0] });
            Assert.Equal(Pixels, entries["InImage"].pImageValue[0].GetData());
            Assert.Equal("0102", entries["Blob"].pByteValue[0].strValue);
            Assert.Equal("fast", entries["Mode"].pStringValue[0].strValue);
        }

        [Fact]
        public void HistoryKeepsRecentResultsNewestFirstUntilCleared()
        {
            ModuleManager modules = Sdk.mModuleManager;
            for (int i = 0; i < 3; i++)
            {
                Sdk.mProcessManager.SyncExecuteOnce(process);
            }
            // Start index 0 with up to 10 results gives all three runs, newest first.
            Assert.Equal(new uint[] { 3, 2, 1 }, modules.QueryModuleHistoryResultData(module, 0, 10).Select(r => r.nExecuteCount));
            // Start index 1 with count 1 skips the newest run and returns run 2 only.
            Assert.Equal(new uint[] { 2 }, modules.QueryModuleHistoryResultData(module, 1, 1).Select(r => r.nExecuteCount));
            // Asks for the results of execution 2; they come back as native pointers and must be
            // read before Release frees them.
            ImvsSdkDefine.IMVS_QUERY_MODULE_RES_INFO_LIST_Class ofRun = modules.QueryModuleRecentlyResult(module, 2);
            Assert.Equal(2u, DorderixExternalCall.Common.ExternalCallHelper.PtrToStructurs<ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX>(ofRun.pPbResultList[0], ofRun.nNum).Single().nExecuteCount);
            ofRun.Release();
            // The single-result query gives the latest run, 3; it returns null once the history is
            // empty.
            Assert.Equal(3u, modules.QueryModuleOneResult(module).Value.nExecuteCount);

            modules.ClearModuleHistoryResult(module);
            Assert.Empty(modules.QueryModuleHistoryResultData(module, 0, 10));
            Assert.Null(modules.QueryModuleOneResult(module));
            // The disabled module never ran, so its history is empty.
            Assert.Empty(modules.QueryModuleHistoryResultData(disabled, 0, 10));
            Assert.Equal(unchecked((int)0xE0000007), ErrorOf(() => modules.QueryModuleHistoryResultData(4000, 0, 10)));

            // Limits the history to 2 results; the limit is set back to 100 before the assertion
            // so that later runs keep everything.
            Sdk.mSolutionManager.SetHistoryResultMaxNum(2, 100);
            for (int i = 0; i < 3; i++)
            {
                Sdk.mProcessManager.SyncExecuteOnce(process);
            }
            Sdk.mSolutionManager.SetHistoryResultMaxNum(100, 100);
            // Clearing removed results but did not reset the count, so these runs are 4, 5 and 6;
            // with room for 2 only, 6 and 5 remain.
            Assert.Equal(new uint[] { 6, 5 }, modules.QueryModuleHistoryResultData(module, 0, 10).Select(r => r.nExecuteCount));
        }

        [Fact]
        public void TypedResultClassesHoldTheValuesOfTheRun()
        {
            Sdk.mProcessManager.SyncExecuteOnce(process);
            ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX native = Sdk.mModuleManager.QueryModuleOneResult(module).Value;
            // Wraps the native result; note that it lists the process id before the module id.
            var original = new COriginalModuleResult(native);
            Assert.Equal(new uint[] { process, module, 1, 1 }, new[] { original.nProcessID, original.nModuleID, original.nExecuteCount, original.nStatus });
            Assert.Equal(Pixels, original.astModuleResultInfo.Single(e => e.strParamName == "InImage").pImageValue[0].GetData());
            // An output path of "Score" gives the first value of that entry.
            Assert.Equal(0.75f, new OutputItem<float>(original, new[] { "Score" }).GetOutputValue());

            CModuleResultBase typed = new CircleResult();
            // Fills the typed object's properties from the native entries by name; typed is passed
            // by ref.
            Sdk.mModuleResultManager.SetModuleResult(ref native, ref typed);
            var circle = (CircleResult)typed;
            Assert.Equal(new[] { 7, -3 }, circle.Count);
            Assert.Equal(new object[] { 0.75f, "ok", 1.5f, -2f, 2, 2 }, new object[] { circle.Score, circle.Label, circle.Center.X, circle.Center.Y, circle.InImageCom.Width, circle.InImageCom.Height });
            Assert.Equal(Pixels, circle.InImageCom.ImageData);
            Assert.Equal(new[] { 7, -3 }, new OutputItem<List<int>>(typed, new[] { "Count" }).GetOutputValue());
            // Assert.Same checks that the output item returns the Center object itself, not a
            // copy.
            Assert.Same(circle.Center, new OutputItem<PointF>(typed, new[] { "Center" }).GetOutputValue());
        }

        /// <summary>A caller's 3D image type: the result dispatch knows it by its data type.</summary>
        public class Image3D : ImageBaseData3D, IBaseData
        {
            /// <summary>
            /// The dispatch recognizes this type as a 3D image by this data type value.
            /// </summary>
            public IMVS_MODULE_BASE_DATA_TYPE BaseDataType => IMVS_MODULE_BASE_DATA_TYPE.IMVS_BASE_TYPE_IMAGE3D_DATA;
            /// <summary>
            /// The conversion methods do nothing.
            /// </summary>
            public byte[] GetDataForMVDConvert() { return null; }
            public void SetDataForMVDConvert(byte[] inputCommon) { }
        }

        public class Image3DResult : CModuleResultBase
        {
            /// <summary>
            /// The default value is an Image3D, so the result dispatch sees the 3D data type on
            /// this property.
            /// </summary>
            public ImageBaseData3D ImageData3D { get; set; } = new Image3D();
        }

        [Fact]
        public void A3DResultFillsTheImageOfItsMode()
        {
            // The scan module's mode selects one of three images, each with its own input names.
            uint scan = Add("IMVS3DScanModu", "Scan");
            var param = new CModuleParamBase(scan);
            // Maps each ImageMode value to the input name prefix of its image.
            var prefixes = new Dictionary<int, string> { { 1, "Range" }, { 2, "Origin" }, { 4, "PointCloud" } };
            foreach (string prefix in prefixes.Values)
            {
                // The height is the prefix length (Range 5, Origin 6, PointCloud 10), so each
                // image can be told apart by its height.
                var image = new ImageBaseData { ImageData = Pixels, DataLen = 4, Width = 2, Height = prefix.Length };
                param.SetInputImage(new InputImageData(image, new ImageName { DataName = prefix + "Image", WidthName = prefix + "Width", HeightName = prefix + "Height", PixelFormatName = prefix + "PixelFormat" }));
            }
            // Xoffset belongs to range-type images; the assertion below expects it on the Range
            // and PointCloud images only.
            param.SetInputInt("Xoffset", new[] { 5 });
            foreach (int mode in prefixes.Keys)
            {
                param.SetInputInt("ImageMode", new[] { mode });
                Sdk.mProcessManager.SyncExecuteOnce(process);
                ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX native = Sdk.mModuleManager.QueryModuleOneResult(scan).Value;
                CModuleResultBase typed = new Image3DResult();
                Sdk.mModuleResultManager.SetModuleResult(ref native, ref typed);
                ImageBaseData3D result = ((Image3DResult)typed).ImageData3D;
                Assert.Equal(mode, result.ImageMode);
                // The cast gives both branches of the conditional a common type.
                ImageBaseData_Base filled = mode == 1 ? result.RangeImageData : mode == 2 ? (ImageBaseData_Base)result.OriginImageData : result.PointCloudImageData;
                Assert.Equal(new[] { 2, prefixes[mode].Length }, new[] { filled.Width, filled.Height });
                // Only the image chosen by the mode is filled; the other two stay null.
                Assert.Equal(new[] { mode == 1, mode == 2, mode == 4 }, new[] { result.RangeImageData != null, result.OriginImageData != null, result.PointCloudImageData != null });
                RangeImageBaseData range = mode == 1 ? result.RangeImageData : result.PointCloudImageData;
                Assert.Equal(Pixels, mode == 2 ? result.OriginImageData.ImageData : range.ImageData);
                // With mode 2, range is the null PointCloud image, so `?.` and `?? 0` make the
                // expected value 0; with modes 1 and 4, Xoffset is 5.
                Assert.Equal(mode == 2 ? 0 : 5, range?.Xoffset ?? 0);
            }
        }

        [Fact]
        public void DoubleResultsAreCopiedAsIntsAndFloatsAre()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sol");
            // Writes a solution with process 10001 and calculator module 1, whose "Ratio" value is
            // two doubles, 2.5 and -1.0, given as hex of their BitConverter bytes with the dashes
            // removed.
            File.WriteAllText(path, "solution 4.3.0 \nprocess 10001 50 P\nmodule 1 10001 0 1 IMVSCalculatorModu|Calc|Calc\nvalue P 7 2 0 0 0 " +
                BitConverter.ToString(BitConverter.GetBytes(2.5).Concat(BitConverter.GetBytes(-1.0)).ToArray()).Replace("-", "") + " Ratio\n");
            Sdk.mSolutionManager.SyncLoadSolution(path, "");
            var results = new List<ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX_Data>();
            ModuleResultExDataCallBack onResult = results.Add;
            Sdk.mModuleManager.OnModuleResultCallBack += onResult;
            Sdk.mProcessManager.SyncExecuteOnce(10001);
            Sdk.mModuleManager.OnModuleResultCallBack -= onResult;
            // The callback reports both doubles of the single entry.
            Assert.Equal(new[] { 2.5, -1 }, Assert.Single(results).pInfo.Single().pDoubleValue);
            var original = new COriginalModuleResult(Sdk.mModuleManager.QueryModuleOneResult(1).Value);
            Assert.Equal(new[] { 2.5, -1 }, original.astModuleResultInfo.Single().pDoubleValue);
            // The output item reads the first double, 2.5.
            Assert.Equal(2.5, new OutputItem<double>(original, new[] { "Ratio" }).GetOutputValue());
            // Setting the value from the text "0.25" replaces both doubles with a single one.
            Sdk.mModuleManager.SetParamValue(1, "Ratio", "0.25");
            Sdk.mProcessManager.SyncExecuteOnce(10001);
            Assert.Equal(new[] { 0.25 }, new COriginalModuleResult(Sdk.mModuleManager.QueryModuleOneResult(1).Value).astModuleResultInfo.Single().pDoubleValue);
        }

        [Fact]
        public void StoppedCallbackOrReportModeWithholdsResultsButHistoryKeepsThem()
        {
            var reported = new List<uint>();
            ModuleResultExDataCallBack onResult = r => reported.Add(r.nExecuteCount);
            Sdk.mModuleManager.OnModuleResultCallBack += onResult;
            // Run 1 happens with the callback stopped for this module, so it is not reported.
            Sdk.mModuleManager.StopCallBackModuResult(module);
            Sdk.mProcessManager.SyncExecuteOnce(process);
            Sdk.mModuleManager.EnableCallBackModuResult(module);
            Sdk.mProcessManager.SyncExecuteOnce(process);
            // Run 3 happens with reporting switched off for all modules; run 4 reports only this
            // module; run 5 reports an empty list, so nothing; run 6 reports all modules again.
            Sdk.mSolutionManager.SetNoneReportModuleResult();
            Sdk.mProcessManager.SyncExecuteOnce(process);
            Sdk.mSolutionManager.SetReportModuleResult_V2(ImvsSdkDefine.IMVS_REPORT_RESULT_TYPE.IMVS_REPORT_RESULT_TYPE_SINGLE, module, true);
            Sdk.mProcessManager.SyncExecuteOnce(process);
            Sdk.mSolutionManager.SetReportModuleResult(new ImvsSdkDefine.IMVS_REPORT_MODULE_RES_INFO_LIST { anReportModuIds = new uint[0] });
            Sdk.mProcessManager.SyncExecuteOnce(process);
            Sdk.mSolutionManager.SetAllReportModuleResult();
            Sdk.mProcessManager.SyncExecuteOnce(process);
            Sdk.mModuleManager.OnModuleResultCallBack -= onResult;
            // Only runs 2, 4 and 6 reached the handler, but the history kept all six.
            Assert.Equal(new uint[] { 2, 4, 6 }, reported);
            Assert.Equal(6, Sdk.mModuleManager.QueryModuleHistoryResultData(module, 0, 10).Length);
            Assert.Equal(unchecked((int)0xE0000007), ErrorOf(() => Sdk.mModuleManager.StopCallBackModuResult(4000)));
        }

        [Fact]
        public void ModuleStatesAreAnsweredFromThePlatform()
        {
            ModuleManager modules = Sdk.mModuleManager;
            var ids = new ImvsSdkDefine.IMVS_MODULE_ID_LIST { nNum = 3, anModuleId = new uint[] { module, disabled, 4000 } };
            // The load state is 1 for both added modules, including the disabled one, and 0 for
            // the unknown id 4000.
            Assert.Equal(new uint[] { 1, 1, 0 }, modules.GetMultiObjectLoadState(ids).Value.astModuState.Select(s => s.nEnable));
            ids.anModuleId = new uint[] { module, disabled, process };
            // The enable state is 0 for the disabled module, and 1 for the process id given in a
            // module list.
            Assert.Equal(new uint[] { 1, 0, 1 }, modules.GetMultiModuEnableState(ids).Value.astModuState.Select(s => s.nEnable));
            Sdk.mProcessManager.ContinousRunStart(process);
            // Read while the continuous run is going; after StopExecute the same field reads 0.
            int running = Sdk.mProcessManager.QueryModuleRunningState(new[] { module }).Value.pstModuleStatuInfo[0].bIsSelfRun;
            Sdk.mProcessManager.StopExecute(process);
            Assert.Equal(new[] { 1, 0 }, new[] { running, Sdk.mProcessManager.QueryModuleRunningState(new[] { module }).Value.pstModuleStatuInfo[0].bIsSelfRun });
            // nNum starts at 9 so that the assertion shows the call wrote 0 into it.
            var errors = new ImvsSdkDefine.IMVS_MODULE_RUN_ERROR_INFO_LIST { nNum = 9 };
            modules.GetModuErrorInfoList(module, ref errors);
            Assert.Equal(0, errors.nNum);
            modules.ClearModuleHistoryResult(module);
            // With no results left after clearing, the export data is empty; one run adds a line
            // ending in " Score".
            Assert.Empty(modules.GetModuleExportData(module, "Circle").Value.pData);
            Sdk.mProcessManager.SyncExecuteOnce(process);
            Assert.Contains(" Score\n", System.Text.Encoding.UTF8.GetString(modules.GetModuleExportData(module, "Circle").Value.pData));
        }
    }
}
