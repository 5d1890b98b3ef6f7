/*
 * Defines option enums for coordinate frame, model symmetry, pose axis, training step and feature
 * kind, and the remarked ones are numbered from 1.
 */
namespace VM.ModuleControl
{
	/// <summary>
	/// 坐标系类型
	/// </summary>
	public enum PcdCoorType
	{
		[EnumRemark("RGB相机坐标系")] RGB = 1,
		[EnumRemark("深度图相机坐标系")] DEPTH = 2,
		[EnumRemark("机器人坐标系")] ROBOT = 3,
		[EnumRemark("工作台坐标系")] WORK = 4,
		[EnumRemark("物体自身坐标系")] OBJ = 5,
		[EnumRemark("自定义坐标系")] DEFINE = 6
	}

	/// <summary>
	/// 模型系统类型
	/// </summary>
	public enum ModelSystemType
	{
		[EnumRemark("单一模型")] ONLY = 1,
		[EnumRemark("翻转轴对称模型")] OVERTURN = 2,
		[EnumRemark("旋转轴对称模型")] ROTATE = 3
	}

	/// <summary>
	/// 轴类型
	/// </summary>
	public enum PoseAxisType
	{
		[EnumRemark("X 轴")] X = 1,
		[EnumRemark("Y 轴")] Y = 2,
		[EnumRemark("Z 轴")] Z = 3
	}

	/// <summary>
	/// 训练模型步骤
	/// </summary>
	public enum ModelTrainStep
	{
		/// <summary>
		/// DetectTarget equals TrainRegion, and TrainTarget, BatchTrain and FinePositioning all
		/// equal 2, so comparisons treat them as one step and ToString on such a value may return
		/// any of its names.
		/// </summary>
		LocationModel = 0,
		TrainRegion = 1,
		DetectTarget = 1,//进行目标检测的检测步骤
		TrainTarget = 2, //进行目标训练的训练步骤
		BatchTrain = 2,
		FinePositioning = 2,
		StatisticsTrain = 3,
		AddMask = 3,
		StatisticsTrain2 = 4
	}

	/// <summary>
	/// 模型选项
	/// </summary>
	public enum ModelFeatureType
	{
		[EnumRemark("表面特征")] Surface = 1,
		[EnumRemark("轮廓特征")] Edge = 2,
		[EnumRemark("融合特征")] Merge = 3
	}
}
