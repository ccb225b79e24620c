/*
 * Gathers the match board's timing and physics tuning values on a MonoBehaviour; each field is
 * tagged with a ZM3Config category and label. They are reached through the static
 * ZEraseConfig.segConfig, which resolves the component once and caches it. Field initializers are
 * only defaults: Unity serialization replaces them with the values stored on the scene object or
 * prefab. Values such as FALL_INTERVAL, BONUS_MODE_EXPLORE_INTERVAL and
 * DIAMOND_ERASE_MIN_BLOCK_SEG are used as segment counts by the timeline segments. SecPerSeg
 * converts seconds into segments.
 */
using UnityEngine;
namespace TaldaVel
{
	public class ZSegmentConfig : MonoBehaviour
	{
		[ZM3Config("全屏消除" ,"蓄力时间")]
		public uint FULLSCREEN_DELAY; 
		[ZM3Config("通用" ,"普通元素消除时间")]
        public uint Normal_Element_Erase_Seg = 20;
		[ZM3Config("通用" ,"通用元素消除时间")]
        public uint Common_Element_Erase_Seg = 10;
		[ZM3Config("关内道具" ,"锤子动画时间")]
        public uint Hammer_Animation_Seg = 70;
		[ZM3Config("关内道具" ,"Shuff动画等待时间")]
        public uint Shuff_Animation_Waite_Seg = 40;
		[ZM3Config("关内道具" ,"Shuff动画时间")]
        public uint Shuff_Animation_Seg = 100;
		[ZM3Config("田字消" ,"飞机动画时间")]
        public uint Square_Plane_Seg = 100;
		[ZM3Config("通用" ,"道具合成时间")]
        public uint Combie_Special_Seg = 15;
		[ZM3Config("果酱" ,"果酱生成提前(保证果酱蔓延)")]
        public uint JAM_GEN_PRE_SEG = 2;
		[ZM3Config("果酱" ,"果酱生成动画时间")]
        public uint JAM_GEN_SEG = 36;
		[ZM3Config("掉落物生成机" ,"掉落物飞行时间")]
        public uint Collection_Fly_Seg = 8;
		[ZM3Config("掉落物生成机" ,"最小占位时间")]
        public uint Collection_Min_Block_Seg = 15;
		/// <summary>
		/// The three falling values share units with the FALLING_LEN of 128 that ZDropSegment gives
		/// each new fall. With these defaults a fall lasts three drop ticks.
		/// </summary>
		[ZM3Config("掉落相关" ,"基础速度")]
        public int FALL_INIT_SPEED = 30;
		[ZM3Config("掉落相关" ,"最大速度")]
        public int FALL_MAX_SPEED = 110;
		[ZM3Config("掉落相关" ,"加速度")]
        public int FALL_ACCELERATION = 30;
		/// <summary>
		/// Sets the length of each ZDropSegment, so falling advances once every this many segments.
		/// </summary>
		[ZM3Config("掉落相关" ,"掉落检查间隔")]
        public uint FALL_INTERVAL = 2;
		[ZM3Config("行列消除" ,"消除间隔")]
        public uint LINE_ERASE_GAP_SEG = 3;
		[ZM3Config("行列消除" ,"消除等待")]
        public uint LINE_ERASE_WAIT_SEG = 12;
		[ZM3Config("行列消除" ,"最小占位时间")]
        public uint LINE_ERASE_MIN_BLOCK_SEG = 20;
		[ZM3Config("行列消除" ,"导弹消失等待时间")]
        public float LINE_ERASE_EFFECT_REMOVE_DELAY = 0.1f;
		[ZM3Config("行列消除" ,"导弹出界格子数量")]
        public int LINE_ERASE_EFFECT_OUT = 30;
		[ZM3Config("行列消除" ,"三横三竖消除等待")]
        public uint LINE_ERASE_THREE_WAIT_SEG = 5;
		[ZM3Config("行列消除" ,"三横三竖间隔")]
        public uint LINE_ERASE_THERR_INTERVAL = 20;
		[ZM3Config("炸弹消除" ,"最小占位时间")]
        public uint BOMB_ERASE_MIN_BLOCK_SEG = 30;
		[ZM3Config("炸弹消除" ,"消除间隔")]
        public uint BOMB_ERASE_GAP_SEG = 5;
		[ZM3Config("炸弹消除" ,"双炸弹延时")]
        public uint BOMB_ERASE_SUPER_BOMB_DELAY = 20;
		[ZM3Config("同色消除" ,"射线开始延时时间")]
        public uint MAGIC_ERASE_RAY_DELAY = 30;
		[ZM3Config("同色消除" ,"射线间隔")]
        public uint MAGIC_ERASE_RAY_INTERVAL = 5;
		[ZM3Config("同色消除" ,"射线速度")]
        public uint MAGIC_ERASE_RAY_SPEED = 30;
		[ZM3Config("同色消除" ,"射线最长运行时间")]
        public uint MAGIC_ERASE_RAY_MAX_SEG = 12;
		[ZM3Config("同色消除" ,"最小占位时间")]
        public uint MAGIC_ERASE_MIN_BLOCK_SEG = 30;
		[ZM3Config("同色消除" ,"动画完成后等待时间")]
        public uint MAGIC_ERASE_FINISH_DELAY_SEG = 20;
		[ZM3Config("全屏消除" ,"消除间隔")]
        public uint FULLSCREEN_ERASE_INTERVAL = 2;
		[ZM3Config("全屏消除" ,"最小占位时间")]
        public uint FULLSCREEN_ERASE_BLOCK = 15;
		[ZM3Config("蜂蜜" ,"消除占位时间")]
        public uint HONEY_ERASE_MIN_BLOCK_SEG = 20;
		[ZM3Config("蜂蜜罐" ,"消除占位时间")]
        public uint DIAMOND_ERASE_MIN_BLOCK_SEG = 12;
		/// <summary>
		/// Sets the length of each ZMagicExploreSegment, which is the gap between successive
		/// special-element explosions in bonus mode.
		/// </summary>
		[ZM3Config("奖励模式" ,"爆炸间隔")]
        public uint BONUS_MODE_EXPLORE_INTERVAL = 15;
		[ZM3Config("交换动画" ,"交换动画时长")]
        public uint SWAP_SEG = 10;
		[ZM3Config("元素碰撞" ,"弹性系数")]
        public int PUSH_ELA_RATIO = 70;
		[ZM3Config("元素碰撞" ,"摩擦系数")]
        public int PUSH_FRC_RATIO = 600;
		[ZM3Config("元素碰撞" ,"最大速度")]
        public int PUSH_MAX_SPEED = 400;
		[ZM3Config("元素碰撞" ,"炸弹范围")]
        public int PUSH_BOMB_AREA = 5;
		[ZM3Config("元素碰撞" ,"炸弹力度")]
        public int PUSH_BOMB_FORCE = 80;
		[ZM3Config("元素碰撞" ,"炸弹传播速度")]
        public float PUSH_BOMB_SPEED = 0.5f;
		[ZM3Config("元素碰撞" ,"双炸弹范围")]
        public int PUSH_DOUBLE_BOMB_AREA = 7;
		[ZM3Config("元素碰撞" ,"双炸弹等待")]
        public float PUSH_DOUBLE_BOMB_WAIT = 0.3f;
		[ZM3Config("元素碰撞" ,"横竖消除传播速度")]
        public float PUSH_LINE_SPEED = 0.07f;
		[ZM3Config("元素碰撞" ,"横竖消除影响范围")]
        public int PUSH_LINE_AREA = 1;
		[ZM3Config("元素碰撞" ,"横竖消除力度")]
        public int PUSH_LINE_FORCE = 300;
		[ZM3Config("元素碰撞" ,"横竖消除延时")]
        public float PUSH_LINE_DELAY = 0.3f;
		[ZM3Config("元素碰撞" ,"双小导弹区域")]
        public int PUSH_3x3SQUARE_AREA = 4;
		[ZM3Config("元素碰撞" ,"双小导弹力度")]
        public int PUSH_3x3SQUARE_FORCE = 130;
		/// <summary>
		/// One segment is one fixed physics step, so seconds divided by this give segments. For
		/// example, at Unity's default 0.02 s, a 0.5 s delay becomes 25 segments.
		/// </summary>
		public float SecPerSeg { get { return Time.fixedDeltaTime; } }
	}


	public class ZEraseConfig : Singleton<ZEraseConfig>
	{
		private static ZSegmentConfig _config;
		public static ZSegmentConfig segConfig
		{
			get
			{
				// Unity's overloaded == also treats a destroyed component as null, so a destroyed
				// config is looked up again on the next access.
				if (_config == null)
				{
					// A scene object named SegmentConsts takes precedence over the prefab. If that
					// object lacks the component, GetComponent yields null and the lookup repeats
					// on the next access.
					GameObject g = GameObject.Find("SegmentConsts");
					if (g != null)
					{
						_config = g.GetComponent<ZSegmentConfig>();
					}
					else
					{
						// Otherwise the component is obtained from the prefab at this resource
						// path through ZResourceManager.CreateSync.
						_config = Singleton<ZResourceManager>.Instance.CreateSync<ZSegmentConfig>("Match3/Prefabs/SegmentConsts", false);
					}
				}
				return _config;
			}
		} 
	}
	
}
