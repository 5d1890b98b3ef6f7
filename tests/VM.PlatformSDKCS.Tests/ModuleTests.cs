/*
 * Drives the module side of the SDK through the shared ServerSDKManager singleton and checks that
 * every write reads back. Each test adds modules into its own process through Add, then works on
 * them with ModuleManager, with the CModuleParamBase, ParamItem, InputItem and RoiManager
 * wrappers, and with raw ServerSDKAPI calls. Run links inputs to results: it runs a module once
 * and indexes its newest history record by parameter name, so values set before the run show up as
 * result entries. Some tests instead load the solution from WriteSolution and rely on its module
 * ids 1 and 2 and process id 10001. Failures are checked through VmException codes or through
 * ErrorOf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;
using static VM.PlatformSDKCS.Tests.SolutionTests;

namespace VM.PlatformSDKCS.Tests
{
    /// <summary>
    /// Modules, their parameters and inputs, the typed wrappers and ROI, and UI parameters, each in a process of its own.
    /// </summary>
    public class ModuleTests
    {
        private static readonly ServerSDKManager Sdk = ServerSDKManager.serverSDKManager;
        private static readonly ModuleManager Modules = Sdk.mModuleManager;
        /// <summary>
        /// This is an instance field and xUnit builds a new class instance for each test, so each
        /// test gets a fresh process named "Modules" and the id the synchronous add returns.
        /// </summary>
        private readonly uint process = Sdk.mProcessManager.SyncAddOneProcess("Modules").nProcessID;

        /// <summary>
        /// The type name goes into strModuleName and the visible name into strDisplayName. The id
        /// returned is the one the server assigns, so tests never hard-code ids of modules added
        /// this way.
        /// </summary>
        private uint Add(string type, string name)
        {
            return Modules.SyncAddOneModule(new ImvsSdkDefine.IMVS_SYNC_ADD_ONE_MODULE_INFO { nProcessID = process, strModuleName = type, strDisplayName = name }).nModuleID;
        }

        /// <summary>
        /// nNum is taken from the array length so count and contents always agree; Ids() gives an
        /// empty list with nNum 0.
        /// </summary>
        internal static ImvsSdkDefine.IMVS_MODULE_ID_LIST Ids(params uint[] ids) => new ImvsSdkDefine.IMVS_MODULE_ID_LIST { nNum = ids.Length, anModuleId = ids };

        /// <summary>
        /// Lists the direct children of a process or of a group module as "id name" strings; the
        /// tests pass both kinds of id, for example Tree(group) after MoveToGroup.
        /// </summary>
        private static string[] Tree(uint id) => Sdk.mProcessManager.GetFirstLayerModuleTreeEx(id).Value.astNodeInfo.Select(m => m.nModuleID + " " + m.strDisplayName).ToArray();

        /// <summary>The inputs and parameters a module reports when it runs, by name.</summary>
        private static Dictionary<string, ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX_Data> Run(uint id)
        {
            // SelfRun must come first so the history holds a record for this run.
            Modules.SelfRun(id);
            // Asks for one record starting at index 0; Single throws unless exactly one comes
            // back, and ToDictionary throws if two entries share a name.
            return Modules.QueryModuleHistoryResultData(id, 0, 1).Single().pInfo.ToDictionary(e => e.strParamName);
        }

        /// <summary>
        /// Array.Resize keeps the given items first and fills the rest with default values, for
        /// example Padded(4, b) gives { b, 0, 0, 0 }. The lists built this way carry nNum, so only
        /// the leading entries count.
        /// </summary>
        private static T[] Padded<T>(int size, params T[] items)
        {
            Array.Resize(ref items, size);
            return items;
        }

        [Fact]
        public void ModulesAreAddedLinkedGroupedAndClosed()
        {
            var registered = new List<string>();
            // The handler records process id, type and display name, so the assertion checks all
            // three for each add, in order.
            ModuleRegisterCallBack onRegister = info => registered.Add(info.nProcessID + " " + info.strModuleName + " " + info.strDisplayName);
            Modules.OnModuleRegisterCallBack += onRegister;
            uint a = Add("IMVSCircleFindModu", "Circle"), b = Add("IMVSBlobFindModu", "Blob"), group = Add("IMVSGroup", "Group");
            // Removed right after the three adds so that later adds in other tests cannot append
            // to this list.
            Modules.OnModuleRegisterCallBack -= onRegister;
            Assert.Equal(new[] { process + " IMVSCircleFindModu Circle", process + " IMVSBlobFindModu Blob", process + " IMVSGroup Group" }, registered);

            Modules.SetModuDisplayName(a, "Finder");
            // Starts at 1 so that reading 0 proves GetModuleState wrote the disabled state set on
            // the line below.
            uint state = 1;
            Modules.EnableModule(b, 0);
            Modules.GetModuleState(b, ref state);
            // Tree(process)[0] is a because it was added first, and it already shows the new
            // display name.
            Assert.Equal(new object[] { a + " Finder", 0u }, new object[] { Tree(process)[0], state });

            Modules.ConnectOneModule(a, b);
            // Querying only the downstream module b is enough to find the a to b link.
            Assert.Equal((a, b), Modules.GetMultiModuleConnect(Ids(b)).astConnectInfo.Select(c => (c.nPreModuleID, c.nNextModuleID)).Single());
            Modules.DisConnectOneModule(a, b);
            // After disconnecting, neither end reports a link.
            Assert.Equal(0, Modules.GetMultiModuleConnect(Ids(a, b)).nNum);

            var sub = new ImvsSdkDefine.IMVS_SUBSCRIBE_BASIC_INFO { nSubModuleID = b, strParamName = "InCircle" };
            var pub = new ImvsSdkDefine.IMVS_PUBLISH_BASIC_INFO { nPubModuleID = a, strParamName = "OutCircle", strIndexContent = "" };
            Modules.SubscribeResult(sub, pub);
            Assert.Equal(a, Modules.GetMultiModuleSubscribe(Ids(b)).astSubscribeInfo.Single().nPubModuleID);
            // strSubInput comes back as bytes, so it is decoded before the comparison.
            Assert.Equal("InCircle", StringUtil.UTF8GetString(Modules.QueryModuleIOBeSubscribed(a, "OutCircle").astSubscribeInfo.Single().strSubInput));
            Modules.UnSubscribeResult(sub, pub);
            Assert.Equal(0, Modules.GetMultiModuleSubscribe(Ids(b)).nNum);

            // MoveToGroup takes the group first, then the module that moves under it.
            Modules.MoveToGroup(group, a);
            Assert.Equal(new[] { a + " Finder" }, Tree(group));
            Modules.RemoveGroupSonModule(group, a);
            // nSonModuNum says one child counts; the padded tail of zeros is ignored.
            Modules.AddGroupSonModule(new ImvsSdkDefine.IMVS_GROUP_MODULE_INFO { nGroupId = group, nSonModuNum = 1, anModuleId = Padded(4112, b), nReserved = new uint[4] });
            Assert.Equal(new[] { b + " Blob" }, Tree(group));

            // nNum 1 marks only the first of the 64 entries as used.
            var io = new ImvsSdkDefine.IMVS_MODULE_IO_INFO_LIST { nNum = 1, astIOInfo = Padded(64, new ImvsSdkDefine.IMVS_MODULE_IO_INFO { strName = "InImage", nValueType = 4 }) };
            Modules.SetModuInputIOInfo(a, io);
            Modules.SetModuOutputIOInfo(a, new ImvsSdkDefine.IMVS_MODULE_IO_INFO_LIST { nNum = 0, astIOInfo = new ImvsSdkDefine.IMVS_MODULE_IO_INFO[64] });
            Assert.Equal(("InImage", 4u), Modules.GetModuInputIOInfo(a).astIOInfo.Take(1).Select(i => (i.strName, i.nValueType)).Single());
            Assert.Equal(0, Modules.GetModuOutputIOInfo(a).nNum);

            Modules.AddDynamicParam(a, "Gain");
            Modules.SetDynamicRunParamValue(a, "Gain", "3");
            // Renaming keeps the value, so the read below expects ("Gain2", "3").
            Modules.ModifyDynamicParam(a, "Gain", "Gain2");
            var dynamic = Modules.GetAllDynamicParam(a).Value;
            // Take(nNum) skips unused slots of the fixed-size array.
            Assert.Equal(("Gain2", "3"), dynamic.astParamInfo.Take(dynamic.nNum).Select(p => (p.strParamName, p.strParamValue)).Single());
            Modules.AddDynamicParamRelation(b, "In", a, "Gain2");
            var relation = Modules.GetDynamicParamRelationByKey(a, "Gain2").Value.astRelationInfo[0];
            // The relation is looked up by its source key (a, "Gain2") and reports destination b,
            // "In".
            Assert.Equal((b, "In", a, "Gain2"), (relation.nDestinID, relation.strDestinName, relation.nSourceID, relation.strSourceName));
            Modules.DeleteDynamicParamRelation(b, "In", a, "Gain2");
            Modules.DeleteDynamicParam(a, "Gain2");
            // Deleting the parameter and its relation leaves both counts at 0.
            Assert.Equal(new[] { 0, 0 }, new[] { Modules.GetAllDynamicParam(a).Value.nNum, Modules.GetDynamicParamRelationByKey(a, "Gain2").Value.nNum });
            Modules.AddDynamicParam(a, "Gain2");
            // A re-added parameter starts empty, so deleting it earlier discarded the value "3".
            Assert.Equal("", Modules.GetAllDynamicParam(a).Value.astParamInfo[0].strParamValue);

            var binding = new ImvsSdkDefine.IMVS_BIND_MODULE_PARAM_INFO { nModuleId = a, strParamName = "Threshold", nBindModuleId = b, strBindParamName = "Area" };
            Modules.SetModuleParamBinding(new ImvsSdkDefine.IMVS_BIND_MODULE_PARAM_INFO_LIST { nNum = 1, astBindModuVarList = new[] { binding } });
            // Reads bindings of a from offset 0, at most 10; nTotalNum counts every binding.
            var bindings = Modules.GetModuleParamBindingList(a, 0, 10).Value;
            Assert.Equal((1, b, "Area"), (bindings.nTotalNum, bindings.astBindModuVarList[0].nBindModuleId, bindings.astBindModuVarList[0].strBindParamName));
            // Unbinding uses the same struct that bound it, padded to 128 with nNum 1.
            Modules.DelModuleParamBinding(new ImvsSdkDefine.IMVS_UNBIND_MODULE_PARAM_INFO_LIST { nNum = 1, astUnbindModuVarList = Padded(128, binding) });
            Assert.Equal(0, Modules.GetModuleParamBindingList(a, 0, 10).Value.nTotalNum);

            // The link is remade so the next step can show that deleting the group also drops
            // links into its child b.
            Modules.ConnectOneModule(a, b);
            // Removes the group together with b, leaving only a in the process.
            Modules.DeleteGroupModule(group);
            Assert.Equal(new[] { a + " Finder" }, Tree(process));
            Assert.Equal(0, Modules.GetMultiModuleConnect(Ids(a)).nNum);
            Modules.CloseOneModule(a);
            // After a is closed the process has no modules left.
            Assert.Empty(Tree(process));
        }

        [Fact]
        public void ParametersBinaryDataAndInputsReadBack()
        {
            uint id = Add("IMVSCircleFindModu", "Circle");
            // text serves as the out buffer for every string read in this test.
            string text = "";
            Modules.SetParamValue(id, "Threshold", "12");
            Modules.GetParamValue(id, "Threshold", ref text);
            Assert.Equal("12", text);
            var mode = new ImvsSdkDefine.IMVS_MODULE_PARAM_INFO { strParamName = "Mode", strParamValue = "2" };
            var list = new ImvsSdkDefine.IMVS_MODULE_PARAM_LIST { nNum = 1, astParamInfo = Padded(128, mode) };
            Modules.SetParamList(id, list);
            list = Modules.GetParamList(id).Value;
            // The list holds both the single Threshold set earlier and the Mode from the list, in
            // that order.
            Assert.Equal(new[] { "Threshold=12", "Mode=2" }, list.astParamInfo.Take(list.nNum).Select(p => p.strParamName + "=" + p.strParamValue));

            byte[] data = null;
            // The binary calls return 0 on success, and the bytes are expected back unchanged.
            Assert.Equal(0, Modules.SetBinaryData(id, "Model", new byte[] { 1, 2, 3 }));
            Assert.Equal(0, Modules.GetBinaryData(id, "Model", ref data));
            Assert.Equal(new byte[] { 1, 2, 3 }, data);
            // The dynamic run value is written and read with the same extra arguments (true,
            // "opt"), so both sides refer to the same slot.
            Modules.SetDynamicRunParamValue(id, "Gain", "1.5", true, "opt");
            Modules.GetDynamicRunParamValue(id, "Gain", ref text, true, "opt");
            Assert.Equal(0, Modules.SetDynamicBinaryParamValue(id, "Lut", new byte[] { 9, 8 }));
            Modules.GetDynamicBinaryParamValue(id, "Lut", ref data);
            // ByteGetHexString writes two hex digits per byte, so { 9, 8 } becomes "0908".
            Assert.Equal("1.5 0908", text + " " + StringUtil.ByteGetHexString(data));

            var param = new CModuleParamBase(id);
            Assert.Equal(0, param.SetParamValue("Exposure", "5"));
            Assert.Equal(0, param.GetParamValue("Exposure", ref text));
            // One 8-byte native buffer: bytes 0 and 1 hold the data to store, and bytes 2 to 7
            // receive the read-back.
            IntPtr buffer = Marshal.AllocHGlobal(8);
            Marshal.Copy(new byte[] { 4, 5 }, 0, buffer, 2);
            uint length = 0;
            Assert.Equal(0, param.SetBinaryData("Mask", buffer, 2));
            // Reads into buffer + 2 with capacity 6; length reports 2, so the hex of those two
            // bytes must be "0405".
            Assert.Equal(0, param.GetBinaryData("Mask", buffer + 2, 6, ref length));
            Assert.Equal("5 2 0405", text + " " + length + " " + StringUtil.ByteGetHexString(DorderixExternalCall.Common.ExternalCallHelper.IntPtr2Bytes(buffer + 2, 2)));

            param.SetInputInt("Count", new[] { 7, -3 });
            param.SetInputFloat("Score", new[] { 0.5f });
            param.SetInputString("Label", new[] { new InputStringData { strValue = "ok" }, new InputStringData { strValue = "two" } });
            // Uses the first two bytes of buffer, { 4, 5 }, which the Blob result later reports as
            // "0405".
            param.SetInputBytes("Blob", new BytesData { nDataLen = 2, pData = buffer });
            // 12 bytes are exactly a 2 by 2 RGB24 image, 3 bytes per pixel.
            byte[] pixels = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
            // Pinned so the array cannot move while native code holds its address; freed only
            // after Run, so the pointer stays valid through the run.
            GCHandle pin = GCHandle.Alloc(pixels, GCHandleType.Pinned);
            param.SetInputImage(new InputImageData { Data = pin.AddrOfPinnedObject(), DataLen = 12, Width = 2, Height = 2, Pixelformat = ImagePixelFormat.IMAGE_PIXEL_FORMAT_RGB24 });
            // Sets a second image, "Reference", of 1 by 1 with one byte from the same pinned
            // memory, so only its first byte, 1, is expected.
            Modules.SetImageData(new ImvsSdkDefine.IMVS_PF_INPUT_IMAGE_INFO
            {
                nModuleID = id, strParamName = "Reference", nWidth = 1, nHeight = 1, nPixelFormat = 1, nDataLen = 1, pData = pin.AddrOfPinnedObject()
            });
            var result = Run(id);
            pin.Free();
            Marshal.FreeHGlobal(buffer);
            Assert.Equal(new[] { 7, -3 }, result["Count"].pIntValue);
            Assert.Equal(new[] { 0.5f }, result["Score"].pFloatValue);
            Assert.Equal(new[] { "ok", "two" }, result["Label"].pStringValue.Select(s => s.strValue));
            Assert.Equal("0405", result["Blob"].pByteValue[0].strValue);
            // The RGB24 input comes back with the VM_PIXEL_RGB24_C3 format value, together with
            // its width and height of 2.
            Assert.Equal(new[] { 2, 2, (int)VMPixelFormat.VM_PIXEL_RGB24_C3 }, new[] { "InImageWidth", "InImageHeight", "InImagePixelFormat" }.Select(n => result[n].pIntValue[0]));
            Assert.Equal(pixels, result["InImage"].pImageValue[0].GetData());
            Assert.Equal(new byte[] { 1 }, result["Reference"].pImageValue[0].GetData());
        }

        [Fact]
        public void TypedWrappersAndRoiReadBack()
        {
            uint id = Add("IMVSBlobFindModu", "Blob");
            var param = new CModuleParamBase(id);
            // MaxValue 100 bounds SetIntValue, as the exception check below shows.
            var item = new ParamItem { RefModuParams = param, Name = "Exposure", MaxValue = 100 };
            item.SetIntValue(42);
            Assert.Equal(42, item.GetIntValue());
            item.SetDoubleValue(2.5);
            Assert.Equal(2.5, item.GetDoubleValue());
            item.SetBoolValue(true);
            Assert.True(item.GetBoolValue());
            item.SetEnumValue(3);
            Assert.Equal(3, item.GetEnumValue());
            item.SetStringValue("abc");
            Assert.Equal("abc", item.GetStringValue());
            // 101 is one above MaxValue, so the set throws and leaves the error code in errorCode.
            Assert.Equal(unchecked((int)0xE0000005), Assert.Throws<VmException>(() => item.SetIntValue(101)).errorCode);

            new InputItem { RefModuParams = param, Type = InputItem.InputType.INPUT_TYPE_INT, Names = new[] { "Count" } }.SetInputValue(new List<int> { 1, 2 });
            // A point input spreads over two names: PointF(3, 4) becomes X = 3 and Y = 4 in the
            // result.
            new InputItem(param, InputItem.InputType.INPUT_TYPE_POINT, new[] { "X", "Y" }).SetInputValue(new List<PointF> { new PointF(3, 4) });

            // The ROI lives under the binary parameter "RoiArea".
            var roi = new RoiManager(param, "RoiArea", "Full|Box");
            roi.SetDrawRoi();
            byte[] box = null;
            Modules.GetBinaryData(id, "RoiArea", ref box);
            // SetDrawRoi stores one RoiBox struct as raw bytes, so the length equals its
            // marshalled size.
            Assert.Equal(Marshal.SizeOf(typeof(RoiBox)), box.Length);
            // Reads the float at the marshalled offset of fWidth; the drawn box has width 1.
            Assert.Equal(1.0f, BitConverter.ToSingle(box, (int)Marshal.OffsetOf(typeof(RoiBox), "fWidth")));
            roi.SetInheritRoi(new RectBox { CenterPoint = new PointF(5, 6), BoxWidth = 7, BoxHeight = 8, Angle = 9 });
            roi.SetInheritBlind(new List<string> { "0,0;1,1" });
            // This first run sees the inherited box, the blind polygon and ROIAreaType "0".
            var result = Run(id);
            Assert.Equal("0", result["ROIAreaType"].pStringValue[0].strValue);
            roi.SetMaskImage(new ImageBaseData { ImageData = new byte[] { 255, 0, 0 }, DataLen = 3, Width = 1, Height = 1, Pixelformat = (int)VMPixelFormat.VM_PIXEL_RGB24_C3 });
            // The run after SetMaskImage reports ROIAreaType "1" and the mask; result keeps the
            // values of the earlier run.
            var masked = Run(id);

            Assert.Equal(new[] { 1, 2 }, result["Count"].pIntValue);
            Assert.Equal(new[] { 3f, 4f }, new[] { "X", "Y" }.Select(n => result[n].pFloatValue[0]));
            Assert.Equal(new[] { 5f, 6f, 7f, 8f, 9f }, new[] { "roicenterx", "roicentery", "roiwidth", "roiheight", "roiangle" }.Select(n => result[n].pFloatValue[0]));
            Assert.Equal("0,0;1,1", result["InputBlindPolygonString"].pStringValue[0].strValue);
            Assert.Equal("1", masked["ROIAreaType"].pStringValue[0].strValue);
            Assert.Equal(new byte[] { 255, 0, 0 }, masked["InMask"].pImageValue[0].GetData());
            // The 1 by 1 RGB24 mask of 3 bytes reports width 1, height 1 and the RGB24 format
            // value.
            Assert.Equal(new[] { 1, 1, (int)VMPixelFormat.VM_PIXEL_RGB24_C3 }, new[] { "InMaskWidth", "InMaskHeight", "InMaskPixelFormat" }.Select(n => masked[n].pIntValue[0]));
        }

        [Fact]
        public void UiParametersOfSolutionProcessAndModuleReadBack()
        {
            uint id = Add("IMVSCircleFindModu", "Circle");
            byte[] value = Encoding.UTF8.GetBytes("red");
            // The solution and process setters take a native pointer and length, so the three
            // bytes are copied into unmanaged memory first.
            IntPtr ptr = Marshal.AllocHGlobal(3);
            Marshal.Copy(value, 0, ptr, 3);
            Sdk.mSolutionManager.SetUIParamValue(0, "Layout", ptr, 3);
            Sdk.mProcessManager.SetUIParamValue(process, "ColorView", ptr, 3);
            // Freed only after both pointer-based setters have returned.
            Marshal.FreeHGlobal(ptr);
            // The module setter takes the managed array directly.
            Modules.SetUIParamValue(id, "Color", value);
            Modules.SetUIParamValue(id, "ColorB", new byte[] { 1 });
            // One lookup reads all three levels: 0 for the solution, the process id and the module
            // id.
            Func<byte[][]> readBack = () => new[] { Modules.GetUIParamValueByKey(0, "Layout"), Modules.GetUIParamValueByKey(process, "ColorView"), Modules.GetUIParamValueByKey(id, "Color") };
            Assert.Equal(new[] { value, value, value }, readBack());
            Assert.True(Modules.CheckUIParamExist(id, "ColorB"));
            // Lists the module's UI parameters in the order they were set.
            Assert.Equal(new[] { "Color", "ColorB" }, Modules.GetUIParamValueByObject(id).astParamInfo.Select(p => p.strParamName));
            // With the flag true, "Color" matches Color and ColorB of the module and ColorView of
            // the process; module entries come first.
            var found = Modules.FuzzyQueryUIParamValue(Ids(id, process), "Color", true).astUIParamInfo;
            Assert.Equal(new[] { id + " Color", id + " ColorB", process + " ColorView" }, found.Select(p => p.nModuleID + " " + p.strParamName));
            // With the flag false, "ColorB" matches only the module's own entry.
            Assert.Equal(new[] { id }, Modules.FuzzyQueryUIParamValue(Ids(id, process), "ColorB", false).astUIParamInfo.Select(p => p.nModuleID));

            // The read-back below expects the module's Color to be gone after this call, although
            // the name passed is "ColorX" with 5.
            Modules.DeleteUIParamValue(id, "ColorX", 5);
            Sdk.mProcessManager.DeleteAllUIParamValue(process);
            Sdk.mSolutionManager.DeleteUIParamValue(0, "Layout");
            // All three levels now read null.
            Assert.Equal(new byte[][] { null, null, null }, readBack());

            Modules.SetDynamicUIParamValue(id, "Gain", value, "opt");
            Assert.Equal(value, Modules.GetDynamicUIParamValue(id, "Gain", "opt"));
            // Setting null removes the dynamic UI value, so the read returns null.
            Modules.SetDynamicUIParamValue(id, "Gain", null, "opt");
            Assert.Null(Modules.GetDynamicUIParamValue(id, "Gain", "opt"));

            Modules.SetUIParamValue(id, "Color", value);
            // Releasing UI parameter data removes the Color just set again.
            Modules.ReleaseUIParamData();
            Assert.False(Modules.CheckUIParamExist(id, "Color"));
        }

        [Fact]
        public void UnknownIdsFailWithTheStandInMessage()
        {
            uint id = Add("IMVSCircleFindModu", "Circle");
            // Closing the module turns its id into an unknown id for every call below.
            Modules.CloseOneModule(id);
            var thrown = new List<VmException>
            {
                Assert.Throws<VmException>(() => Modules.EnableModule(id, 1)),
                Assert.Throws<VmException>(() => Modules.GetUIParamValueByKey(id, "Color")),
                Assert.Throws<VmException>(() => new CModuleParamBase(id).SetInputInt("Count", new[] { 1 })),
                Assert.Throws<VmException>(() => new ParamItem(new CModuleParamBase(id), "Exposure").GetStringValue()),
                Assert.Throws<VmException>(() => Modules.SyncAddOneModule(new ImvsSdkDefine.IMVS_SYNC_ADD_ONE_MODULE_INFO { nProcessID = 10999, strModuleName = "IMVSBlobFindModu" })),
            };
            // Every failure, whether through ModuleManager, the wrappers or an unknown process id,
            // carries the same code and message.
            Assert.All(thrown, e => Assert.Equal((unchecked((int)0xE0000007), "No object with this id or name."), (e.errorCode, e.errorMessage)));
            string text = "kept";
            // A process id here is not a module, yet without the trailing flag the call does not
            // throw and leaves text at "kept".
            Modules.GetParamValue(process, "Threshold", ref text);
            Assert.Equal("kept", text);
            // With the trailing flag true the same lookup fails with the not-found code.
            Assert.Equal(unchecked((int)0xE0000007), ErrorOf(() => Modules.GetParamValue(process, "Threshold", ref text, true)));
        }

        [Fact]
        public void ADisabledModuleDoesNotRunAndIsForbiddenSwitchesIt()
        {
            uint id = Add("IMVSCircleFindModu", "Circle");
            uint state = 1;
            // Setting the UI parameter IsForbidden to true disables the module instead of storing
            // a value.
            Modules.SetUIParamValue(id, "IsForbidden", BitConverter.GetBytes(true));
            Modules.GetModuleState(id, ref state);
            Assert.Equal(0u, state);
            // Hence no IsForbidden entry can be read back.
            Assert.Null(Modules.GetUIParamValueByKey(id, "IsForbidden"));
            Assert.Equal(unchecked((int)0xE0000007), ErrorOf(() => Modules.SyncSelfRun(id)));
            // The query may return null and ?. handles that; on an empty result FirstOrDefault
            // gives a default record whose pInfo is null.
            Assert.Null(Modules.QueryModuleHistoryResultData(id, 0, 1)?.FirstOrDefault().pInfo);

            // Setting it false enables the module again, so the run below stores one history
            // record.
            Modules.SetUIParamValue(id, "IsForbidden", BitConverter.GetBytes(false));
            Modules.SyncSelfRun(id);
            Assert.Single(Modules.QueryModuleHistoryResultData(id, 0, 1));
        }

        [Fact]
        public void ParametersAreCopiedAndRestoredSubscriptionsRenamedAndResultsReportedAgain()
        {
            // Module ids 1 and 2 below come from this loaded solution.
            Sdk.mSolutionManager.SyncLoadSolution(WriteSolution(), "");
            const uint circle = 1, blob = 2;
            var registered = new List<ImvsSdkDefine.IMVS_MODULE_INFO>();
            ModuleRegisterCallBack onRegister = registered.Add;
            Modules.OnModuleRegisterCallBack += onRegister;
            // The raw API returns only a status code, so the new module id is learned from the
            // register callback.
            Assert.Equal(0, ServerSDKAPI.IMVS_AddOneModule(CVmObjectBase.mhandle, "IMVSCircleFindModu", 10001));
            Modules.OnModuleRegisterCallBack -= onRegister;
            uint copy = registered.Single().nModuleID;

            Modules.SetParamValueForImageSource(circle, "Threshold", "9");
            Modules.CopyModuleAlgParam(circle, copy);
            Modules.CopyModuleParam(copy, blob);
            // Algorithm parameters copy from circle to a module of the same type but fail with
            // this code when the target is a Blob module.
            Assert.Equal(unchecked((int)0xE0000004), ErrorOf(() => Modules.CopyModuleAlgParam(circle, blob)));
            Modules.SetDefaultParamList(circle);
            Modules.SetDefaultParamList(copy);
            Func<uint, string> threshold = id => { string text = "none"; Modules.GetParamValue(id, "Threshold", ref text); return text; };
            // SetDefaultParamList puts circle back to "5" and leaves copy with no Threshold, so
            // the read keeps "none"; blob keeps the "9" copied from copy.
            Assert.Equal(new[] { "5", "9", "none" }, new[] { circle, blob, copy }.Select(threshold));

            Modules.SubscribeResult(new ImvsSdkDefine.IMVS_SUBSCRIBE_BASIC_INFO { nSubModuleID = blob, strParamName = "InCircle" },
                new ImvsSdkDefine.IMVS_PUBLISH_BASIC_INFO { nPubModuleID = circle, strParamName = "OutCircle", strIndexContent = "" });
            // Renaming the subscribed input keeps the publisher, which is circle.
            Modules.ModifyModuleSubInputName(blob, "InCircle", "InRing");
            var renamed = Modules.GetMultiModuleSubscribe(Ids(blob)).astSubscribeInfo.Single();
            Assert.Equal(("InRing", circle), (StringUtil.UTF8GetString(renamed.strSubInput), renamed.nPubModuleID));
            // Dropping every subscription to circle's OutCircle empties blob's list.
            Modules.DeleteIOBeSubscribedByParams(circle, "OutCircle");
            Assert.Equal(0, Modules.GetMultiModuleSubscribe(Ids(blob)).nNum);

            var mode = new ImvsSdkDefine.IMVS_GROUP_IO_REPORT_MODE_INFO_LIST();
            // These calls get default-valued structures; the test only requires them to return
            // without an exception.
            Modules.SetGroupIO(new ImvsSdkDefine.IMVS_GROUP_IO_INFO_LIST());
            Modules.SetGroupIOReportMode(mode);
            Modules.GetGroupIOReportMode(ref mode);
            Modules.SetImageData3D(new ImvsSdkDefine.IMVS_PF_INPUT_IMAGE_3D_INFO());
            Modules.ImportModuleDataEx(new ImvsSdkDefine.IMVS_IMPORT_MODULE_DATA_INFO());
            Modules.SetImageBufferNodeNum(circle, 3);
            Modules.SyncSelfRun(circle);
            var reported = new List<uint>();
            ModuleResultExDataCallBack onResult = r => reported.Add(r.nModuleID);
            Modules.OnModuleResultCallBack += onResult;
            // The result callback fires before this call returns, since the handler is removed
            // right after and the list is then checked.
            Modules.KeepModuleLastResult(circle, false);
            Modules.OnModuleResultCallBack -= onResult;
            Assert.Equal(new[] { circle }, reported);
            // Two ids are requested, but the expected export text holds a single result record.
            Assert.Equal("result 1\nvalue R 1 1 0 0 0 05000000 Threshold\n", Encoding.UTF8.GetString(Modules.GetExportMultiModuleData(Ids(circle, copy)).Value.pData));
        }

        [Fact]
        public void FirstLayerLinksPointSetsBinaryDataAndSyncSelfRunThroughTheServerApi()
        {
            IntPtr handle = CVmObjectBase.mhandle, list = IntPtr.Zero;
            uint a = Add("IMVSCircleFindModu", "Circle"), b = Add("IMVSBlobFindModu", "Blob");
            Modules.ConnectOneModule(a, b);
            Modules.SubscribeResult(new ImvsSdkDefine.IMVS_SUBSCRIBE_BASIC_INFO { nSubModuleID = b, strParamName = "InCircle" },
                new ImvsSdkDefine.IMVS_PUBLISH_BASIC_INFO { nPubModuleID = a, strParamName = "OutCircle", strIndexContent = "" });
            // The raw call hands back a pointer to a native list in list.
            Assert.Equal(0, ServerSDKAPI.IMVS_GetFirstLayerModuleConnect(handle, process, 2, ref list));
            // The managed copy is built from the native structure before the memory is released
            // below.
            var connect = new ImvsSdkDefine.IMVS_MODULE_CONNECT_INFO_LIST(Marshal.PtrToStructure<ImvsSdkDefine.IMVS_MODULE_CONNECT_INFO_LIST_EX>(list)).astConnectInfo.Single();
            // Each native list is released with the release type that matches its structure.
            ServerSDKAPI.IMVS_ReleaseDynamicMemory(handle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_MODU_CONNECT_INFO_LIST, list);
            Assert.Equal(0, ServerSDKAPI.IMVS_GetFirstLayerModuleSubscribe(handle, process, 2, ref list));
            // Converted and cloned before the release call that follows.
            var subscribe = ((ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST)new ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST(
                Marshal.PtrToStructure<ImvsSdkDefine.IMVS_MODULE_SUBSCRIBE_INFO_LIST_Ex>(list)).Clone()).astSubscribeInfo.Single();
            ServerSDKAPI.IMVS_ReleaseDynamicMemory(handle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_MODU_SUBSCRIBE_INFO_LIST, list);
            Assert.Equal((a, b, b, a), (connect.nPreModuleID, connect.nNextModuleID, subscribe.nSubModuleID, subscribe.nPubModuleID));

            byte[] points = { 1, 2, 3, 4 };
            GCHandle pin = GCHandle.Alloc(points, GCHandleType.Pinned);
            // strParamName is a 128-byte UTF-8 field, filled with zeros after "Points".
            var input = new ImvsSdkDefine.IMVS_MODULE_INPUT_DATA_INFO { strParamName = Padded(128, Encoding.UTF8.GetBytes("Points")), nDataLen = 4, pData = pin.AddrOfPinnedObject() };
            Assert.Equal(0, ServerSDKAPI.IMVS_SetInputPointset(handle, a, ref input));
            pin.Free();
            Assert.Equal(0, ServerSDKAPI.IMVS_SyncSelfExecuteOneModule(handle, a));
            // The four point bytes come back as a chunk value of the module's run result.
            Assert.Equal(points, Modules.QueryModuleHistoryResultData(a, 0, 1).Single().pInfo.Single(e => e.strParamName == "Points").pChunkValue[0].GetData());
            // The raw API returns the not-found code as a status value instead of throwing.
            Assert.Equal(unchecked((int)0xE0000007), ServerSDKAPI.IMVS_SyncSelfExecuteOneModule(handle, 4000));

            Modules.SetBinaryData(a, "Model", new byte[] { 5, 6 });
            IntPtr buffer = Marshal.AllocHGlobal(8);
            // The caller owns the 8-byte buffer and gives its size in nBinaryDataMallocSize; the
            // name is a 256-byte UTF-8 field.
            var binary = new ImvsSdkDefine.IMVS_GET_BINARY_DATA_INFO { strName = Padded(256, Encoding.UTF8.GetBytes("Model")), pBinaryData = buffer, nBinaryDataMallocSize = 8 };
            Assert.Equal(0, ServerSDKAPI.IMVS_GetBinaryDataEx(handle, a, ref binary, 5));
            // nBinaryLength reports the bytes actually written, 2 here, so only those are read
            // back.
            Assert.Equal(new byte[] { 5, 6 }, DorderixExternalCall.Common.ExternalCallHelper.IntPtr2Bytes(buffer, (int)binary.nBinaryLength));
            Marshal.FreeHGlobal(buffer);
        }
    }
}
