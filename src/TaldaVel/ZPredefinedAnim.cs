/*
 * Builds the visual side of board events in a game of swapping and erasing elements: swaps,
 * erases, special-piece combos, element changes, generators, boosters and shuffles. Each one is
 * built as a DOTween Sequence, wrapped in ZTweenAnim and handed back as an IEraseAnim, or an array
 * of them, for the caller to run. Most public methods return null when the instance was built for
 * a bot, so simulated games get no visuals. Nearly every effect goes through FxWithDuration, which
 * borrows a pooled effect object, places it on a board coordinate and returns it to the pool after
 * a fixed time. _mapBoard comes from the constructor, but Init must run before anything that reads
 * _gameUI or _runtimeData, and SetCurrentMap before any push. Collected targets fly to the UI and
 * raise its counter through an event when they land.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace TaldaVel {
	/// <summary>
	/// One instance serves one board, and its settings are fixed for the instance's life. Every
	/// animation reads the current state of the elements it is given, and most view changes happen
	/// inside sequence callbacks, not at call time.
	/// </summary>
	public class ZPredefinedAnim {

		/// <summary>
		/// Turns board coordinates into positions, creates element views and holds the effect root
		/// that FxWithDuration parents effects to.
		/// </summary>
		private ZEraseMapBoard _mapBoard;
		/// <summary>
		/// Supplies target icon positions and sizes, the move and time labels, and the energy root
		/// and prepare time.
		/// </summary>
		private ZEraseGameDialog _gameUI;
		private ZEraseRuntimeData _runtimeData;
		private ZEraseMap _eraseMap;
		/// <summary>
		/// When true, almost every method returns before touching views, effects or sound.
		/// ReleaseElementView also does nothing, so a bot board keeps its views untouched.
		/// </summary>
		private bool _isBot;

		/// <summary>
		/// isBot defaults to false, so the normal game gets full animation unless the caller asks
		/// otherwise.
		/// </summary>
		public ZPredefinedAnim(ZEraseMapBoard mapBoard, bool isBot = false) {
			_mapBoard = mapBoard;
			_isBot = isBot;
		}

		/// <summary>
		/// Must run before any call that flies a target or reads the game mode, because
		/// NeedFlyTarget, FlyToTarget, BonusModeTurnSpecial and EnergySpade dereference these
		/// fields.
		/// </summary>
		public void Init(ZEraseGameDialog ui, ZEraseRuntimeData runtime) {
			_gameUI = ui;
			_runtimeData = runtime;
		}

		/// <summary>
		/// BombAreaPush, LinePush and PushCell read the map set here for bounds and cells, so it
		/// has to be set before any push runs.
		/// </summary>
		public void SetCurrentMap(ZEraseMap map) {
			_eraseMap = map;
		}

		/// <summary>
		/// Decides whether an erased element should fly to the UI target instead of playing its
		/// local erase. SAND and JAM are excluded because SandErase and GenJam raise their counters
		/// directly. Any target whose display has already finished stops flying, so extra pieces
		/// after the goal is met just play their normal erase.
		/// </summary>
		bool NeedFlyTarget(ZEraseElement e) {
			ZLvTarget t = ZTargetHelper.GetTarget(e.name);
			if (t == ZLvTarget.NULL || t == ZLvTarget.SAND || t == ZLvTarget.JAM) {
				return false;
			}
			if (_gameUI.IsTargetDisplayFinished(t)) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Raises the UI target counter by one through the event manager. The flight paths call it
		/// after the landing sound, so the number changes when the flyer arrives, not when the
		/// element is erased.
		/// </summary>
		void IncreaseTargetDisplay(ZLvTarget target) {
			Singleton<ZEventManager>.Instance.Send(GameEvents.EraseIncreaseTargetDisplay.Create(target));
		}

		/// <summary>
		/// A zero birth position means the flyer starts at the element's own cell.
		/// </summary>
		public IEraseAnim FlyToTarget(ZEraseElement e, bool removeOldView) {
			return FlyToTarget(e, removeOldView, Vector3.zero);
		}

		IEraseAnim FlyToTarget(ZEraseElement e, bool removeOldView, Vector3 birthPos) {
			if (_isBot)
				return null;

			ZLvTarget target = ZTargetHelper.GetTarget(e.name);

			float distance = Vector3.Distance(_mapBoard.Coordinate2WordPos(e.coordinate), _gameUI.GetTargetPosition(target));
			// Flight time scales with screen distance at 1500 units per second, clamped to between
			// 1.0 and 1.5 seconds. For example, 900 units gives 0.6, which becomes 1.0; 1800 units
			// gives 1.2; 3000 units gives 2.0, which becomes 1.5.
			float flyTime = Math.Max(Math.Min(distance / 1500.0f, 1.5f), 1.0f);

			Vector3 toPos = _gameUI.GetTargetPosition(target);
			Vector2 size = _gameUI.GetTargetSize(target);

			string soundName = "m_target_collect";

			// The base height that the flying sprite is treated as having. The end scale below is
			// the target icon's height divided by this height at the board's content scale, so the
			// flyer shrinks to icon size on arrival. For example, an icon 64 high with height 128
			// and contentScale 1 ends at scale 0.5.
			float height = 128;
			if (e.name == ZElementName.PLANT) {
				height = 100;
			} else if (e.name == ZElementName.TOWEL) {
				height = 200;
				soundName = "m_towel_arrive";
			}
			float endScale = size.y / (height * _mapBoard.contentScale);
			Sequence seq = DOTween.Sequence();
			// Nothing is spawned until the returned sequence runs. The effect lives for flyTime,
			// and its inner chain takes flyTime-0.2 for the curve, then 0.1 and 0.05 for the scale
			// pops, about flyTime-0.05 in all. That chain therefore finishes just before the
			// object goes back to the pool.
			seq.AppendCallback(() => {
				FxWithDuration("fx_fly_target", e.coordinate, flyTime, 0, go => {
					// Zero works as "no override". An actual birth point at the world origin would
					// be ignored, and the effect would stay where FxWithDuration put it on the
					// element's cell.
					if (birthPos != Vector3.zero) {
						go.transform.position = birthPos;
					}
					ZEraseFlyElement flyElement = go.GetComponent<ZEraseFlyElement>();
					flyElement.SetElement(e);
					// The flying element plays its lift animation in the same time as the curve,
					// so both finish before the arrival pops.
					flyElement.FlyUpWithDuration(flyTime - 0.2f, 256, _mapBoard);
					Vector3 startPos = go.transform.position;
					Sequence seq2 = DOTween.Sequence();
					// The control point sits at the start's x and the target's y, so the path
					// bends up toward the target's height first and then swings across to it.
					seq2.Append(go.transform.DoBezier(new Vector3(startPos.x, toPos.y, 0), toPos, flyTime - 0.2f));
					float towelScaleRate = 1f;
					// Towels turn 90 degrees and shrink to 0.6 during the flight. The later pulse
					// uses 0.8 times that rate, so the pulse stays relative to the smaller towel.
					if (e.name == ZElementName.TOWEL) {
						towelScaleRate = 0.6f;
						seq2.Join(go.transform.DOLocalRotate(new Vector3(0, 0, 90), flyTime - 0.2f));
						seq2.Join(go.transform.DOScale(new Vector3(towelScaleRate, towelScaleRate, towelScaleRate), flyTime - 0.2f));
					}
					// Both scale steps set absolute sizes: a quick dip to 80 percent, then a pop
					// to the icon-matched end scale.
					seq2.Append(go.transform.DOScale(new Vector3(0.8f * towelScaleRate, 0.8f * towelScaleRate, 0.8f * towelScaleRate), 0.1f).SetEase(Ease.OutSine));
					seq2.Append(go.transform.DOScale(new Vector3(endScale, endScale, endScale), 0.05f).SetEase(Ease.OutBack));
					seq2.AppendCallback(() => {
						PlayAudio(soundName);
					});
					seq2.AppendCallback(() => {
						IncreaseTargetDisplay(target);
					});
					seq2.Play();

					// The board view is released as soon as the flyer appears. The flying copy
					// takes its place, and the piece is not visible in two spots.
					if (removeOldView) {
						ReleaseElementView(e);
					}

				});
			});

			return new ZTweenAnim(seq);
		}

		// 只 fly 一个fx 
		IEraseAnim FlyToTarget(ZEraseElement e, bool removeOldView, Vector3 birthPos, string fxName) {
			if (_isBot)
				return null;

			ZLvTarget target = ZTargetHelper.GetTarget(e.name);

			float distance = Vector3.Distance(_mapBoard.Coordinate2WordPos(e.coordinate), _gameUI.GetTargetPosition(target));
			float flyTime = Math.Max(Math.Min(distance / 1500.0f, 1.5f), 1.0f);

			Vector3 toPos = _gameUI.GetTargetPosition(target);
			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(() => {
				FxWithDuration(fxName, e.coordinate, flyTime + 2.0f, 0, go => {
					if (birthPos != Vector3.zero) {
						go.transform.position = birthPos;
					}
					Vector3 startPos = go.transform.position;
					Sequence seq2 = DOTween.Sequence();

					// The control point is halfway across in x and raised by half the distance
					// above the start, which gives an arch whose height grows with the length of
					// the flight.
					seq2.Append(go.transform.DoBezier(new Vector3((startPos.x + toPos.x) / 2, startPos.y + distance / 2, 0), toPos, flyTime - 0.2f));
					seq2.AppendCallback(() => {
						PlayAudio("m_target_collect");
					});
					seq2.AppendCallback(() => {
						IncreaseTargetDisplay(target);
					});
					seq2.Play();

					if (removeOldView) {
						ReleaseElementView(e);
					}
				});
			});
			return new ZTweenAnim(seq);
		}

		/// <summary>
		/// Sound goes out as an event and has no bot check here. The callers guard it themselves
		/// when they need to.
		/// </summary>
		public void PlayAudio(string audioName) {
			Singleton<ZEventManager>.Instance.Send(GameEvents.PlaySound.Create(audioName));
		}

		/// <summary>
		/// Shows the failed-swap effect halfway between where the view now is and its cell's world
		/// position, turned 90 degrees for vertical swaps. The view must still exist when the
		/// effect starts, because the midpoint reads its position. Nothing is returned to wait on.
		/// </summary>
		public IEraseAnim SwapEffect(ZEraseElement e, bool horizontal) {
			Vector3 worldEnd = _mapBoard.Coordinate2WordPos(e.coordinate);
			FxWithDuration("fx_cuowu", e.coordinate, 0.6f, 0, fxObject => {
				fxObject.transform.localRotation = horizontal ? Quaternion.identity : Quaternion.Euler(new Vector3(0, 0, 90));
				fxObject.transform.position = (e.view.transform.position + worldEnd) * 0.5f;
			});
			return null;
		}

		/// <summary>
		/// Moves one of the two swapped views to its element's coordinate, so the element must
		/// already hold its destination cell. The "from" piece dips to 0.8 and the other grows to
		/// 1.2 while moving to the Effect sorting layer, so the piece moving the other way is drawn
		/// on top.
		/// </summary>
		public IEraseAnim Swap(ZEraseElement e, bool isFrom, bool checkEnd) {
			if (_isBot)
				return null;

			if (e == null || e.view == null) {
				return null;
			}

			Vector2 to = _mapBoard.Coordinate2Pos(e.coordinate);

			Vector3 scaleOrginal = Vector3.one;

			float scale = 1.0f;

			string layer = string.Empty;
			if (isFrom) {
				scale = 0.8f;
			} else {
				scale = 1.20f;
				layer = "Effect";
			}

			// The renderers are gathered at call time. Sorting changes in the callbacks then reach
			// every renderer the view had when the swap began.
			List<Renderer> renderList = new List<Renderer>();
			if (e != null && e.view != null) {
				Renderer[] renderers = e.view.GetComponentsInChildren<Renderer>();
				foreach (Renderer rr in renderers) {
					renderList.Add(rr);
				}
			}

			// For example, if SWAP_SEG times SecPerSeg came to 0.25 seconds, each zoom half would
			// take 0.1 seconds, so the zoom ends 0.05 seconds before the move.
			float duration = (float)ZEraseConfig.segConfig.SWAP_SEG * ZEraseConfig.segConfig.SecPerSeg;
			Sequence seq = DOTween.Sequence();

			seq.AppendCallback(() => {
				PlayAudio("m_exchange");
				if (!string.IsNullOrEmpty(layer)) {

					foreach (Renderer rr in renderList) {
						rr.sortingLayerName = layer;
					}
				}
			});
			seq.Append(e.view.transform.DOLocalMove(to, duration));
			Sequence zoomSeq = DOTween.Sequence();
			zoomSeq.Append(e.view.transform.DOScale(new Vector3(scale, scale, scaleOrginal.z), (duration - 0.05f) / 2.0f));
			zoomSeq.Append(e.view.transform.DOScale(new Vector3(scaleOrginal.x, scaleOrginal.y, scaleOrginal.z), (duration - 0.05f) / 2.0f));
			seq.Join(zoomSeq);

			// Puts every renderer back on the Element layer and resets the scale. This undoes both
			// the layer change and any scale left over if the zoom did not land exactly on one.
			seq.AppendCallback(() => {
				foreach (Renderer rr in renderList) {
					rr.sortingLayerName = "Element";
				}
				e.view.transform.localScale = scaleOrginal;
			});

			// With checkEnd the view snaps to its coordinate through SetPosition after the tween,
			// which removes any drift from the local move.
			if (checkEnd) {
				seq.AppendCallback(() => {
					if (e.view != null) {
						e.view.SetPosition(e.coordinate);
					}
				});
			}

			return new ZTweenAnim(seq);
		}

		/// <summary>
		/// Starts the combine effect at the first cell and then places it on the second. It is
		/// turned 90 degrees when both cells share a column, so it lies along the swap.
		/// </summary>
		public IEraseAnim SpecialSwapEffect(ZCoordinate from, ZCoordinate to) {
			if (_isBot)
				return null;

			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(() => {
				PlayAudio("m_combine_special");
				FxWithDuration("fx_ronghe", from, 2.0f, 0, fxObj => {
					if (from.x == to.x) {
						fxObj.transform.localRotation = Quaternion.Euler(0, 0, 90);
					} else {
						fxObj.transform.localRotation = Quaternion.Euler(0, 0, 0);
					}
					fxObj.transform.localPosition = to.ToMapPosition();
				}, null);
			});
			return new ZTweenAnim(seq);
		}

		/// <summary>
		/// Shrinks the view to nothing over 0.25 seconds with a strong InBack overshoot, then
		/// releases it. Nothing is appended when the element has no view.
		/// </summary>
		void AppendCommonErase(ZEraseElement element, Sequence sequence) {
			if (element.view != null) {
				// The view is captured now. If element.view has been cleared or replaced when the
				// callback runs, that old object's scale is reset to one, so it is not left at
				// zero size.
				var view = element.view;

				sequence.Append(view.transform.DOScale(new Vector3(0, 0, 0), 0.25f).SetEase(Ease.InBack, 3.0f));
				sequence.AppendCallback(() => {
					if (element.view == null && view != null) {
						view.transform.localScale = Vector3.one;
					}
					ReleaseElementView(element);
				});
			}
		}

		/// <summary>
		/// Runs on its own sequence and starts at once, outside any returned animation.
		/// BonusModeTurnSpecial uses it to hand an effect back to the pool later.
		/// </summary>
		void DoTweenDelay(TweenCallback callback, float duration) {
			Sequence seq = DOTween.Sequence();
			seq.AppendInterval(duration);
			seq.AppendCallback(callback);
			seq.Play();
		}

		/// <summary>
		/// When the element should go to a UI target, the flyer replaces the whole local effect:
		/// there is no sound, no named effect and no delay. Otherwise the effect lasts two seconds
		/// and the view is released after eraseDelay.
		/// </summary>
		public IEraseAnim[] EraseWithFx(ZEraseElement e, string fxName, float eraseDelay = 0.0f, string soundName = "") {
			if (_isBot)
				return null;
			if (e == null) {
				return null;
			}
			//不等待，马上飞烟花
			if (NeedFlyTarget(e)) {
				return new IEraseAnim[] { FlyToTarget(e, true) };
			}
			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(() => {
				if (!string.IsNullOrEmpty(soundName)) {
					PlayAudio(soundName);
				}
				FxWithDuration(fxName, e.coordinate, 2.0f);
			});
			seq.AppendInterval(eraseDelay);
			seq.AppendCallback(() => {
				ReleaseElementView(e);
			});
			return new IEraseAnim[] { new ZTweenAnim(seq) };
		}

		/// <summary>
		/// Pairs SimpleModify's view swap with an effect at the old coordinate. Both wait the same
		/// delay: SimpleModify through its interval and the effect through FxWithDuration's delay
		/// argument. The sound plays as soon as the sequence starts.
		/// </summary>
		IEraseAnim[] ModifyWithFx(ZEraseElement oldElement, ZEraseElement newElement, string fxName, float delay = 0.0f, string soundName = "") {
			if (_isBot)
				return null;

			// The bot check above must stay ahead of this call. SimpleModify returns null in bot
			// mode, and the foreach below cannot walk a null array.
			List<IEraseAnim> list = new List<IEraseAnim>();
			IEraseAnim[] animList = SimpleModify(oldElement, newElement, delay);
			foreach (var anim in animList) {
				list.Add(anim);
			}
			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(() => {
				if (!string.IsNullOrEmpty(soundName)) {
					PlayAudio(soundName);
				}
				FxWithDuration(fxName, oldElement.coordinate, 2.0f, delay);

			});

			list.Add(new ZTweenAnim(seq));

			return list.ToArray();
		}

		/// <summary>
		/// The shared effect runner. It waits delay, takes the named effect from the pool under the
		/// map's effect root, activates it, places it on the coordinate at unit scale and runs
		/// onBegin. After duration more seconds it runs onFinish and returns the object to the
		/// pool, so the effect lives delay plus duration. The sequence is played here and not
		/// returned, so callers cannot cancel or await it.
		/// </summary>
		void FxWithDuration(string fxName, ZCoordinate co, float duration, float delay = 0.0f, Action<GameObject> onBegin = null, Action<GameObject> onFinish = null) {
			GameObject fxObj = null;
			Sequence seq = DOTween.Sequence();
			seq.AppendInterval(delay);
			seq.AppendCallback(() => {
				fxObj = Singleton<ZEraseElementPool>.Instance.GetFx(fxName, _mapBoard.currentMapGrid.effectRoot);
				fxObj.SetActive(true);
				// The default position and scale are set before onBegin, so callers may move, turn
				// or scale the object in onBegin and their values win.
				fxObj.transform.localPosition = co.ToMapPosition();
				fxObj.transform.localScale = Vector3.one;
				if (onBegin != null) {
					// An exception from onBegin is caught and ignored, so the particles still
					// restart and the object still goes back to the pool.
					try {
						onBegin(fxObj);
					} catch (Exception ex) {
					}
				}


				ParticleSystem[] particleSystem = fxObj.GetComponentsInChildren<ParticleSystem>();

				// Stopping before playing restarts each particle system from its first frame, even
				// on an object coming back from the pool mid-emission.
				foreach (ParticleSystem v in particleSystem) {
					v.Stop();
					v.Play();

				}

				TrailRenderer[] trails = fxObj.GetComponentsInChildren<TrailRenderer>();

				foreach (TrailRenderer v in trails) {
					// Trails are cleared so a reused object does not draw a streak from where it
					// was last used.
					v.Clear();
				}

			});
			seq.AppendInterval(duration);
			seq.Play().OnComplete(() => {
				if (onFinish != null) {
					try {
						onFinish(fxObj);
					} catch (Exception ex) {
					}
				}
				// fxObj is assigned only inside the first callback, so the null check covers
				// completion without that callback having run.
				if (fxObj != null) {
					Singleton<ZEraseElementPool>.Instance.PutFx(fxName, fxObj);
				}
			});
		}

		/// <summary>
		/// Returns null in bot mode, for a null element, or when the element is no longer in a
		/// cell. Callers that use the result must handle null.
		/// </summary>
		ZEraseElementView CreateElementView(ZEraseElement e) {
			if (_isBot)
				return null;

			if (e == null || e.isInCell == false) {
				return null;
			}
			ZEraseElementView view = _mapBoard.CreateElement(e);
			view.SetVisiable(true);
			view.SetPosition(e.coordinate);
			return view;
		}

		/// <summary>
		/// The view is released, and the element's reference is always cleared. A second call for
		/// the same element therefore does nothing more, which matters because several paths can
		/// release one element.
		/// </summary>
		void ReleaseElementView(ZEraseElement e) {

			if (_isBot)
				return;

			if (e.view != null) {
				e.view.Release();
			}
			e.view = null;
		}

		/// <summary>
		/// These modifiers differ only in the effect and sound passed to ModifyWithFx. Stone and
		/// Statue share one effect and differ only in sound.
		/// </summary>
		public IEraseAnim[] ModifyHanoi(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0.0f) {
			return ModifyWithFx(oldElement, newElement, "FX_HANOI1", delay, "m_hanno");
		}

		public IEraseAnim[] ModifyCirrus(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0.0f) {
			return ModifyWithFx(oldElement, newElement, "FX_CIRRUS2_3", delay, "m_window");
		}
		public IEraseAnim[] ModifyBulb(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0.0f) {
			return ModifyWithFx(oldElement, newElement, "FX_BULB1", delay, "m_bulb_light");
		}
		public IEraseAnim[] ModifyJelly(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0.0f) {
			return ModifyWithFx(oldElement, newElement, "Fx_ice_A", delay, "m_ice");
		}
		public IEraseAnim[] ModifyIce(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0.0f) {
			return ModifyWithFx(oldElement, newElement, "FX_fengmi_A", delay, "m_honey");
		}

		public IEraseAnim[] ModifyStone(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0.0f) {
			return ModifyWithFx(oldElement, newElement, "fx_obj_stone1", delay, "m_stone");
		}

		public IEraseAnim[] ModifyStatue(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0.0f) {
			return ModifyWithFx(oldElement, newElement, "fx_obj_stone1", delay, "m_gem_stone_break");
		}

		/// <summary>
		/// The old view goes and the new view is created at zero scale, then pops to full size over
		/// 0.4 seconds with an OutBack overshoot of 3. That scale tween runs outside the returned
		/// sequence. The booster effect starts in the next callback at the old coordinate.
		/// </summary>
		public IEraseAnim[] ModifyBooster(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0.0f) {
			if (_isBot)
				return null;

			Sequence seq = DOTween.Sequence();
			
			seq.AppendInterval(delay);
			seq.AppendCallback(() => {
				PlayAudio("m_booster_put");
				ReleaseElementView(oldElement);
				ZEraseElementView view = CreateElementView(newElement);
				if (view != null) {
					Transform t = view.transform;
					t.localScale = Vector3.zero;
					t.DOScale(new Vector3(1, 1, 1), 0.4f).SetEase(Ease.OutBack, 3.0f);
				}
			});
			seq.AppendCallback(() => {
				FxWithDuration("fx_shizi_baozha", oldElement.coordinate, 2.0f);
			});
			IEraseAnim eraseAnim = new ZTweenAnim(seq);

			return new IEraseAnim[] { eraseAnim };
		}

		/// <summary>
		/// The sound is chosen and played when this method is called, not when the returned
		/// animation runs, and it plays even when the element flies to a target. Otherwise a
		/// one-second erase effect plays after delay and the view shrinks away.
		/// </summary>
		public IEraseAnim NormalErase(ZEraseElement e, float delay = 0.0f, bool isPatternMatch = false, int combo = 1) {
			if (_isBot)
				return null;
			if (e == null) {
				return null;
			}
			// Only pattern matches on NORMAL elements use the combo sound. A BULB or COLLECTION
			// element gets its own sound whether or not it came from a pattern match.
			if (isPatternMatch && e.group == ZElementGroup.NORMAL) {
				// The combo is clamped to 1..7, so "m_combo_" gets a suffix from 1 to 7. For
				// example, combo 0 gives m_combo_1 and combo 12 gives m_combo_7.
				combo = Math.Max(1, Math.Min(combo, 7));
				PlayAudio("m_combo_" + combo);
			}else if (e.group == ZElementGroup.BULB) {
				PlayAudio("m_bulb_disappear");
			}else if (e.group == ZElementGroup.COLLECTION) {
				PlayAudio("m_drop_collect");
			}
			if (NeedFlyTarget(e)) {
				return FlyToTarget(e, true);
			}
			Sequence seq = DOTween.Sequence();
			seq.AppendInterval(delay);
			seq.AppendCallback(() => {
				FxWithDuration("fx_erase_A", e.coordinate, 1.0f); 
			});
			
			AppendCommonErase(e, seq);

			return new ZTweenAnim(seq);
		}

		/// <summary>
		/// In bonus mode a coin never flies to a target. It plays the erase effect, sends
		/// EraseCoinExplore for the coin and then shrinks away.
		/// </summary>
		public IEraseAnim CoinErase(ZEraseElement e, bool bonusMode = false) {
			if (_isBot)
				return null;

			if (e == null) {
				return null;
			}
			if (NeedFlyTarget(e) && !bonusMode) {
				return FlyToTarget(e, true);
			}
			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(() => {
				FxWithDuration("fx_erase_A", e.coordinate, 1.0f);
				if (bonusMode) {
					Singleton<ZEventManager>.Instance.Send(GameEvents.EraseCoinExplore.Create(e));
				}
			}); 
			
			AppendCommonErase(e, seq);

			return new ZTweenAnim(seq);
		}

		/// <summary>
		/// Plays the explosion, pushes nearby elements outward with the bomb area, force and speed
		/// settings, and then shrinks and releases the bomb's own view.
		/// </summary>
		public IEraseAnim[] BomnErase(ZEraseElement e) {
			if (_isBot)
				return null;

			if (e == null) {
				return null;
			}

			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(() => {
				PlayAudio("m_double_bomb");
				FxWithDuration("Fx_baozha", e.coordinate, 2.0f);
				BombAreaPush(e.coordinate, ZEraseConfig.segConfig.PUSH_BOMB_AREA, ZEraseConfig.segConfig.PUSH_BOMB_FORCE, ZEraseConfig.segConfig.PUSH_BOMB_SPEED);
			});
			AppendCommonErase(e, seq);

			return new IEraseAnim[] { new ZTweenAnim(seq) };
		}


		/// <summary>
		/// Plays only the sound and a four-second effect. Unlike NormalErase, it neither shrinks
		/// nor releases the element view.
		/// </summary>
		public IEraseAnim SmallCrossErase(ZEraseElement e) {
			if (_isBot)
				return null;

			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(() =>
			{
				string fxName = "fx_shizi_A";
				PlayAudio("m_cross_1");
				FxWithDuration(fxName, e.coordinate, 4);
			});

			return new ZTweenAnim(seq);
		}

		/// <summary>
		/// Same effect as SmallCrossErase but without its sound. The view is not touched here
		/// either.
		/// </summary>
		public IEraseAnim SquareErase(ZEraseElement e) {
			if (_isBot)
				return null;

			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(() => {
				string fxName = "fx_shizi_A";
				FxWithDuration(fxName, e.coordinate, 4);
			});

			return new ZTweenAnim(seq);
		}

		/// <summary>
		/// Like SquareErase with a different effect, plus an outward push sized by the 3x3 area and
		/// force settings.
		/// </summary>
		public IEraseAnim Square3x3Erase(ZEraseElement e) {
			if (_isBot)
				return null;

			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(() =>
			{
				string fxName = "fx_shizi_C";
				FxWithDuration(fxName, e.coordinate, 4);
				var seg = ZEraseConfig.segConfig;
				BombAreaPush(e.coordinate, seg.PUSH_3x3SQUARE_AREA, seg.PUSH_3x3SQUARE_FORCE, seg.PUSH_BOMB_SPEED);
			});

			return new ZTweenAnim(seq);
		}

		/// <summary>
		/// The view must be a ZEraseRainbowCakeView, because it is cast without a check. The cake's
		/// own animation and sound start at call time, while the color effect and color update wait
		/// 0.04 seconds after the sequence starts. With erase set, the cake view is released 1.5
		/// seconds after that.
		/// </summary>
		public IEraseAnim[] RainBowErase(ZEraseElement e, int eraseColor, bool erase) {
			if (_isBot)
				return null;

			if (e == null || e.view == null) {
				return null;
			}
			List<IEraseAnim> animList = new List<IEraseAnim>();
			ZEraseRainbowCakeView rainbowView = ((ZEraseRainbowCakeView)e.view);

			Sequence seq = DOTween.Sequence();
			seq.AppendInterval(0.04f); // 延迟动画
			seq.AppendCallback(() => {
				rainbowView.PlayFx(eraseColor);

				rainbowView.UpdateColor(false);
			});

			if (erase) {
				rainbowView.PlayAniamtion("RainbowCake_anima_A");
				PlayAudio("m_towel_box_collect");
				seq.AppendInterval(1.5f);
				seq.AppendCallback(() => {
					ReleaseElementView(e);
				});
			} else {
				rainbowView.PlayAniamtion("RainbowCake_anima");
				PlayAudio("m_towel_collect");
			}

			// A temporary towel element carries the erased color and the cake's coordinate to the
			// flyer. It is never put on the map, so the flight keeps removeOldView off, and it
			// starts from the towel's position on the cake for that color.
			ZEraseElement towelElement = new ZEraseElement(ZElementName.TOWEL, ZCellShape.CENTER);
			towelElement.SetCommonValue(ZEraseElement.CommonIntKey.COLOR, eraseColor);
			towelElement.SetCoordinate(e.coordinate);

			if (NeedFlyTarget(towelElement)) {
				animList.Add(FlyToTarget(towelElement, false, rainbowView.GetTowelPostion(eraseColor)));
			}

			animList.Add(new ZTweenAnim(seq));
			return animList.ToArray();
		}

		/// <summary>
		/// The view must be a ZEraseDishView. LEVEL picks which plant on the dish is used up, and
		/// index level-1 means the level must be 1 to 4. That plant part is hidden at call time. At
		/// level 1 the last plant goes, so the dish plays its final animation on the Effect layer
		/// and is released after 1.5 seconds; above 1 it plays the lighter animation and stays.
		/// </summary>
		public IEraseAnim[] DishErase(ZEraseElement e, float delay = 0.0f) {
			if (_isBot)
				return null;

			if (e == null || e.view == null) {
				return null;
			}

			List<IEraseAnim> animList = new List<IEraseAnim>();
			int level = e.GetCommonValue(ZEraseElement.CommonIntKey.LEVEL);
			//reverse look up
			ZCoordinate[] offsets = new ZCoordinate[]{ new ZCoordinate(1, 0),
			new ZCoordinate(0, 0),
			new ZCoordinate(1, 1),
			new ZCoordinate(0, 1)};

			ZEraseElement plant = new ZEraseElement(ZElementName.PLANT, ZCellShape.CENTER);
			// The plant sits at the dish coordinate plus the offset for its level. For example, a
			// dish at (3,5) on level 3 uses offset (1,1), which puts the plant at (4,6).
			plant.SetCoordinate(offsets[level - 1] + e.coordinate);
			if (NeedFlyTarget(plant)) {
				animList.Add(FlyToTarget(plant, false));
			}

			((ZEraseDishView)e.view).ActiveChild(level - 1, false);
			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(() => {
				string fxName = "fx_dish";
				FxWithDuration(fxName, plant.coordinate, 2.0f);
				if (level <= 1) {
					PlayAudio("m_plant_2");
				} else {
					SpriteRenderer dish = ((ZEraseDishView)e.view).dish;
					dish.GetComponent<Animation>().Play("fx_dish_A");
					PlayAudio("m_plant_1");
				}
			});
			if (level <= 1) {
				seq.AppendCallback(() => {
					SpriteRenderer dish = ((ZEraseDishView)e.view).dish;
					dish.sortingLayerName = "Effect";
					dish.sortingOrder = -1;
					dish.GetComponent<Animation>().Play("fx_dish");
				});
				seq.AppendInterval(1.5f);
				seq.AppendCallback(() => {
					ReleaseElementView(e);
				});
			}
			animList.Add(new ZTweenAnim(seq));
			return animList.ToArray();
		}

		/// <summary>
		/// The target flight, when needed, does not release the view. The statue instead breaks
		/// with its effect and sound and is released 0.2 seconds later.
		/// </summary>
		public IEraseAnim[] StatueErase(ZEraseElement e) {
			if (_isBot)
				return null;

			if (e == null) {
				return null;
			}
			
			List<IEraseAnim> animList = new List<IEraseAnim>();
			Sequence seq = DOTween.Sequence();
			if (NeedFlyTarget(e)) {
				animList.Add(FlyToTarget(e, false));
			}
			seq.AppendCallback(() => {
				PlayAudio("m_gem_stone_break");
				FxWithDuration("fx_obj_stone1", e.coordinate, 2.0f);
			});
			seq.AppendInterval(0.2f);
			seq.AppendCallback(() => {
				ReleaseElementView(e);
			});
			animList.Add(new ZTweenAnim(seq));
			return animList.ToArray();
		}

		/// <summary>
		/// immediate releases the view after just 0.05 seconds with no effect. Otherwise the view
		/// shrinks away as in a normal erase.
		/// </summary>
		public IEraseAnim NoEffectErase(ZEraseElement e, bool immediate) {
			if (_isBot)
				return null;

			Sequence seq = DOTween.Sequence();
			if (immediate) {
				seq.AppendInterval(0.05f);
				seq.AppendCallback(() => {
					ReleaseElementView(e);
				});
			} else {
				AppendCommonErase(e, seq);
			}
			return new ZTweenAnim(seq);
		}

		/// <summary>
		/// Shows the bread effect for 0.833 seconds, then flies a bread from the effect's
		/// "fx_bread" child to the target. The effect lives 0.016 seconds longer than the wait, so
		/// the child still exists when its position is read. NeedFlyTarget is checked again before
		/// the flight because the target may have finished in the meantime.
		/// </summary>
		public IEraseAnim BreadCollect(ZEraseElement e) {
			if (_isBot)
				return null;

			ZEraseElement bread = new ZEraseElement(ZElementName.BREAD, ZCellShape.CENTER);
			bread.SetCoordinate(e.coordinate);
			float duration = 0.833f;
			Transform fxBread = null;
			ZCoordinate co = e.coordinate;
			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(() => {
				PlayAudio("m_bread");
				if (NeedFlyTarget(bread)) {
					FxWithDuration("fx_bread", co, duration + 0.016f, 0, (fxObject) => {
						fxBread = fxObject.transform.Find("fx_bread");
					});
				}
			});
			seq.AppendInterval(duration);
			seq.AppendCallback(() => {
				if (NeedFlyTarget(bread)) {
					// The flight is created inside a callback, so it is played here directly
					// rather than returned with the outer sequence.
					var anim = FlyToTarget(bread, false, fxBread.position);
					if(anim!=null)
						anim.Play();
				}
			});
			return new ZTweenAnim(seq);
		}

		/// <summary>
		/// Flies a plane effect from the element to the target cell, then explodes there. A dish
		/// target is moved to its current plant cell using the same level offsets as DishErase. An
		/// invalid target returns null. The plane's path is worked out up front by steering the
		/// effect's own transform, which is then reset before the path tween runs.
		/// </summary>
		public IEraseAnim FlyPlane(ZEraseElement e, string flyFxName, ZCoordinate target, ZEraseFlow bundle) {
			if (_isBot)
				return null;

			ZEraseElement element = bundle.eraseMap.GetElement(target, ZElementLayer.OBJECT, ZCellShape.CENTER);
			if (element != null && element.name == ZElementName.DISH) {
				ZCoordinate[] offsets = new ZCoordinate[]{ new ZCoordinate(1, 0),
				new ZCoordinate(0, 0),
				new ZCoordinate(1, 1),
				new ZCoordinate(0, 1)};
				int level = element.GetCommonValue(ZEraseElement.CommonIntKey.LEVEL);
				target = element.coordinate + offsets[level - 1];
			}
			if (target != ZCoordinate.invalid)
			{
				Sequence seq = DOTween.Sequence();
				ZCoordinate co = e.coordinate;
				Vector3 from = _mapBoard.Coordinate2Pos(co);
				Vector3 to = _mapBoard.Coordinate2Pos(target);
				float duration = (float)ZEraseConfig.segConfig.Square_Plane_Seg * ZEraseConfig.segConfig.SecPerSeg;
				seq.AppendCallback(() =>
				{
					FxWithDuration("FX_tishi", target, 2.0f);
					float angle = 2.0f;
					float radius = 15;
					FxWithDuration(flyFxName, co, duration, 0, fxObj =>
					{
						ZErasePlaneElement shadow = fxObj.GetComponent<ZErasePlaneElement>();
						shadow.SetShadow(duration);
						bool minus = to.x < from.x;
						List<Vector3> path = new List<Vector3>();

						Transform temp = fxObj.transform;
						Quaternion fromDir = shadow.main.localRotation;
						// The plane always starts heading at 52 degrees, whatever the direction of
						// the target.
						fromDir.eulerAngles = new Vector3(0, 0, 52);
						shadow.main.localRotation = fromDir;
						// Each step moves 15 units along the plane's heading and records the
						// point. The turn per step starts at 2.05 degrees and grows by 0.05 until
						// it caps at 5, which happens by the 60th step. The loop stops once more
						// than 46 steps are done and the heading is within about 20 degrees of the
						// target, or at step 180, so the path has at most 181 points plus the
						// target.
						for (int i = 0; true; ++i)
						{
							Vector3 v = shadow.main.right * radius;
							temp.localPosition = new Vector3(temp.localPosition.x + v.x, temp.localPosition.y + v.y, temp.localPosition.z);
							path.Add(temp.localPosition);
							Vector3 dir = (to - temp.localPosition);
							Vector3 next = dir.normalized;
							if ((i > 46 && Vector3.Dot(next, shadow.main.right) > 0.94f) || i >= 180)
							{
								break;
							}

							angle += 0.05f;
							float rotate = Math.Min(5.0f, angle);
							// The turn direction flips when the target is to the left of the
							// start, so the loop curves toward the side the target is on.
							rotate = minus ? -rotate : rotate;
							shadow.main.Rotate(new Vector3(0, 0, rotate));
						}
						temp.localPosition = from;
						shadow.main.rotation = fromDir;
						path.Add(to);
						// The path is linear between the points. The InSine ease with a value of 5
						// starts slowly and speeds up toward the target.
						Tween tween = fxObj.transform.DOLocalPath(path.ToArray(), duration, PathType.Linear, PathMode.Full3D).SetEase(Ease.InSine, 5);
						Vector3 lastPos= shadow.main.position;
						// Each frame the plane faces along its latest movement, and the shadow
						// copies that rotation so it follows the turns.
						tween.OnUpdate(() =>
						{
							Vector3 offset = fxObj.transform.position - lastPos;
							offset = offset.normalized;
							shadow.main.right = offset;
							shadow.shadow.rotation = shadow.main.rotation;
							lastPos = shadow.main.position;
						});
					}, fxObj =>
					{
						PlayAudio("m_cross_2");
						FxWithDuration("fx_shizi_baozha", target, 2.0f);
					});
				});
				return new ZTweenAnim(seq);
			}
			return null;
		}

		/// <summary>
		/// The time per cell is LINE_ERASE_GAP_SEG times SecPerSeg, so each rocket's travel time is
		/// its distance in cells times that gap. For example, center x 4, left end x 0 and a gap of
		/// 0.05 seconds give 0.2 seconds. Each rocket effect starts one cell out from the center,
		/// waits delay before moving, and lives delay plus travel plus removeDelay. There is no bot
		/// check, so callers have to guard this themselves.
		/// </summary>
		public IEraseAnim RocketLineH(ZCoordinate center, ZCoordinate leftEnd, ZCoordinate rightEnd, float delay = 0.0f, int color = -1) {
			uint eraseGap = ZEraseConfig.segConfig.LINE_ERASE_GAP_SEG;
			float gapTime = (float)eraseGap * ZEraseConfig.segConfig.SecPerSeg;
			float removeDelay = ZEraseConfig.segConfig.LINE_ERASE_EFFECT_REMOVE_DELAY;
			ZCoordinate begin = center;
			float timeLeft = (begin.x - leftEnd.x) * gapTime;
			float timeRight = (rightEnd.x - begin.x) * gapTime;

			Sequence seq = DOTween.Sequence();

			string fxRocketName = ZEraseDefine.GetRocketFxByColor(color);

			seq.AppendCallback(() => {
				FxWithDuration(fxRocketName, begin + ZDirection.LEFT, delay + timeLeft + removeDelay, 0, fxObj => {
					fxObj.transform.localRotation = Quaternion.Euler(0, 0, 180);
					fxObj.transform.DOLocalMove(leftEnd.ToMapPosition(), timeLeft).SetDelay(delay);
				});
				// The end burst plays only when the left end is on the board, x of 0 or more. It
				// is delayed by the travel time alone.
				if (leftEnd.x >= 0) {
					FxWithDuration("fx_dj_daodan_b", leftEnd, 1.0f, timeLeft);
				}
				FxWithDuration(fxRocketName, begin + ZDirection.RIGHT, delay + timeRight + removeDelay, 0, fxObj => {
					fxObj.transform.localRotation = Quaternion.Euler(0, 0, 0);

					fxObj.transform.DOLocalMove(rightEnd.ToMapPosition(), timeRight).SetDelay(delay);
				});
				// Any right end that reaches the board width or beyond is off the board, so it
				// gets no burst.
				if (rightEnd.x < _mapBoard.currentMapGrid.width) {
					FxWithDuration("fx_dj_daodan_b", rightEnd, 1.0f, timeRight);
				}
			});
			// The line sound plays when the rockets begin to move, after the same delay.
			seq.AppendInterval(delay);
			seq.AppendCallback(() => {
				PlayAudio("m_line_erase");
			});

			return new ZTweenAnim(seq);
		}

		/// <summary>
		/// The vertical version of RocketLineH. Up means increasing y, so the upward rocket turns
		/// 90 degrees and the downward one -90. The top end gets a burst only below the grid height
		/// and the bottom end only at y 0 or above.
		/// </summary>
		public IEraseAnim RocketLineV(ZCoordinate center, ZCoordinate upEnd, ZCoordinate downEnd, float delay = 0.0f, int color = -1) {
			uint eraseGap = ZEraseConfig.segConfig.LINE_ERASE_GAP_SEG;
			float gapTime = (float)eraseGap * ZEraseConfig.segConfig.SecPerSeg;
			float removeDelay = ZEraseConfig.segConfig.LINE_ERASE_EFFECT_REMOVE_DELAY;
			ZCoordinate begin = center;
			float timeUp = (upEnd.y - begin.y) * gapTime;
			float timeDown = (begin.y - downEnd.y) * gapTime;

			Sequence seq = DOTween.Sequence();

			string fxRocketName = ZEraseDefine.GetRocketFxByColor(color);

			seq.AppendCallback(() => {
				FxWithDuration(fxRocketName, begin + ZDirection.TOP, delay + timeUp + removeDelay, 0, fxObj => {
					fxObj.transform.localRotation = Quaternion.Euler(0, 0, 90);
					fxObj.transform.DOLocalMove(upEnd.ToMapPosition(), timeUp).SetDelay(delay);
				});
				if (upEnd.y < _mapBoard.currentMapGrid.height) {
					FxWithDuration("fx_dj_daodan_b", upEnd, 1.0f, timeUp);
				}
				FxWithDuration(fxRocketName, begin + ZDirection.BOTTOM, delay + timeDown + removeDelay, 0, fxObj => {
					fxObj.transform.localRotation = Quaternion.Euler(0, 0, -90);
					fxObj.transform.DOLocalMove(downEnd.ToMapPosition(), timeDown).SetDelay(delay);
				});
				if (downEnd.y >= 0) {
					FxWithDuration("fx_dj_daodan_b", downEnd, 1.0f, timeDown);
				}

			});
			seq.AppendInterval(delay);
			seq.AppendCallback(() => {
				PlayAudio("m_line_erase");
			});

			return new ZTweenAnim(seq);
		}

		/// <summary>
		/// Plays the launch effect at the element, where the view is released as the effect
		/// appears, and pushes elements left and right along the row. The rockets are returned as a
		/// second animation that waits LINE_ERASE_WAIT_SEG segments before moving, so the caller
		/// runs both together.
		/// </summary>
		public IEraseAnim[] LineHErase(ZEraseElement e, ZCoordinate leftEnd, ZCoordinate rightEnd, int color=-1, bool removeView = true, bool hasBomb=true, string fxName="fx_dj_daodan_boom") {
			if (_isBot)
				return null;

			float waitTime = (float)ZEraseConfig.segConfig.LINE_ERASE_WAIT_SEG * ZEraseConfig.segConfig.SecPerSeg;
			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(() => {
				if (hasBomb) {
					FxWithDuration(fxName, e.coordinate, 4, 0, fxObj => {
						if (removeView) {
							ReleaseElementView(e);
						}
						fxObj.transform.localRotation = Quaternion.Euler(0, 0, 0);
					});
				} else if (removeView) {
					ReleaseElementView(e);
				}

				//pushing
				ZCoordinate co = e.coordinate;
				var seg = ZEraseConfig.segConfig;
				LinePush(co, ZDirection.LEFT, co.x - leftEnd.x, seg.PUSH_LINE_SPEED, seg.PUSH_LINE_AREA, seg.PUSH_LINE_FORCE, seg.PUSH_LINE_DELAY);
				// The rightward push skips the start cell, so the center is pushed once, by the
				// leftward walk.
				LinePush(co, ZDirection.RIGHT, rightEnd.x - co.x, seg.PUSH_LINE_SPEED, seg.PUSH_LINE_AREA, seg.PUSH_LINE_FORCE, seg.PUSH_LINE_DELAY, false);
			});

			return new IEraseAnim[] { new ZTweenAnim(seq), RocketLineH(e.coordinate, leftEnd, rightEnd, waitTime, color) };
		}

		/// <summary>
		/// The column version of LineHErase. The launch effect turns -90 degrees, and the downward
		/// push skips the start cell.
		/// </summary>
		public IEraseAnim[] LineVErase(ZEraseElement e, ZCoordinate upEnd, ZCoordinate downEnd, int color=-1, bool removeView = true, bool hasBomb=true, string fxName="fx_dj_daodan_boom") {
			if (_isBot)
				return null;

			float waitTime = (float)ZEraseConfig.segConfig.LINE_ERASE_WAIT_SEG * ZEraseConfig.segConfig.SecPerSeg;
			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(() => {
				if (hasBomb) {
					FxWithDuration(fxName, e.coordinate, 4, 0, fxObj => {
						if (removeView) {
							ReleaseElementView(e);
						}
						fxObj.transform.localRotation = Quaternion.Euler(0, 0, -90);
					});
				} else if (removeView) {
					ReleaseElementView(e);
				}

				//pushing

				ZCoordinate co = e.coordinate;
				var seg = ZEraseConfig.segConfig;
				LinePush(co, ZDirection.TOP, upEnd.y - co.y, seg.PUSH_LINE_SPEED, seg.PUSH_LINE_AREA, seg.PUSH_LINE_FORCE, seg.PUSH_LINE_DELAY);
				LinePush(co, ZDirection.BOTTOM, co.y - downEnd.y, seg.PUSH_LINE_SPEED, seg.PUSH_LINE_AREA, seg.PUSH_LINE_FORCE, seg.PUSH_LINE_DELAY, false);

			});

			return new IEraseAnim[] { new ZTweenAnim(seq), RocketLineV(e.coordinate, upEnd, downEnd, waitTime, color) };
		}

		/// <summary>
		/// Releases both combined elements when the launch effect appears, then pushes in all four
		/// directions from the first element's cell. The start cell is pushed only by the left and
		/// up walks. Rockets along the row and the column use the default color.
		/// </summary>
		public IEraseAnim[] LineCross(ZEraseElement ef, ZEraseElement et,ZCoordinate leftEnd, ZCoordinate rightEnd, ZCoordinate upEnd, ZCoordinate downEnd) {
			if (_isBot)
				return null;

			float waitTime = (float)ZEraseConfig.segConfig.LINE_ERASE_WAIT_SEG * ZEraseConfig.segConfig.SecPerSeg;
			Sequence seq = DOTween.Sequence();
			
			seq.AppendCallback(() => {
				FxWithDuration("fx_dj_daodan_b", ef.coordinate, 4, 0, fxObj => {
					ReleaseElementView(ef);
					ReleaseElementView(et);
				});
				ZCoordinate co = ef.coordinate;
				var seg = ZEraseConfig.segConfig;
				LinePush(co, ZDirection.LEFT, co.x - leftEnd.x, seg.PUSH_LINE_SPEED, seg.PUSH_LINE_AREA, seg.PUSH_LINE_FORCE, seg.PUSH_LINE_DELAY);
				LinePush(co, ZDirection.RIGHT, rightEnd.x - co.x, seg.PUSH_LINE_SPEED, seg.PUSH_LINE_AREA, seg.PUSH_LINE_FORCE, seg.PUSH_LINE_DELAY, false);
				LinePush(co, ZDirection.TOP, upEnd.y - co.y, seg.PUSH_LINE_SPEED, seg.PUSH_LINE_AREA, seg.PUSH_LINE_FORCE, seg.PUSH_LINE_DELAY);
				LinePush(co, ZDirection.BOTTOM, co.y - downEnd.y, seg.PUSH_LINE_SPEED, seg.PUSH_LINE_AREA, seg.PUSH_LINE_FORCE, seg.PUSH_LINE_DELAY, false);
			});

			return new IEraseAnim[] { new ZTweenAnim(seq), RocketLineH(ef.coordinate, leftEnd, rightEnd, waitTime), RocketLineV(ef.coordinate, upEnd, downEnd, waitTime) };
		}

		/// <summary>
		/// Fires three rows of rockets and then three columns around the center. edges[0,k] and
		/// edges[1,k] hold the left and right end x for rows y-1, y and y+1. edges[3,k] and
		/// edges[2,k] hold the upper and lower end y for columns x-1, x and x+1. After waitTime
		/// both views are released, and after doBossTime more the column rockets start.
		/// </summary>
		public IEraseAnim[] ThreeLineErase(ZEraseElement center, ZEraseElement other, int[,] edges) {
			if (_isBot)
				return null;

			var seg = ZEraseConfig.segConfig;
			float waitTime = (float)ZEraseConfig.segConfig.LINE_ERASE_THREE_WAIT_SEG * ZEraseConfig.segConfig.SecPerSeg;
			float doBossTime = (float)ZEraseConfig.segConfig.LINE_ERASE_THERR_INTERVAL * ZEraseConfig.segConfig.SecPerSeg; 
			ZCoordinate co = center.coordinate;
			Sequence seq = DOTween.Sequence();

			//horizontal lines
			seq.AppendCallback(() => {
				FxWithDuration("FX_QY_heng_bao", co, 2f);
			});
			seq.AppendCallback(() => {
				// These rocket animations are played here and not returned. Only the outer
				// sequence reports the timing, and each rocket adds its own waitTime before
				// moving.
				RocketLineH(new ZCoordinate(co.x, co.y - 1), new ZCoordinate(edges[0, 0], co.y - 1), new ZCoordinate(edges[1, 0], co.y - 1), waitTime).Play();
				RocketLineH(new ZCoordinate(co.x, co.y), new ZCoordinate(edges[0, 1], co.y), new ZCoordinate(edges[1, 1], co.y), waitTime).Play();
				RocketLineH(new ZCoordinate(co.x, co.y + 1), new ZCoordinate(edges[0, 2], co.y + 1), new ZCoordinate(edges[1, 2], co.y + 1), waitTime).Play();
			});
			seq.AppendInterval(waitTime);
			seq.AppendCallback(() => {
				ReleaseElementView(center);
				ReleaseElementView(other);
			});
			seq.AppendInterval(doBossTime);

			//vertical lines
			seq.AppendCallback(() => {
				FxWithDuration("FX_QY_heng_bao", co, 2f);
			});
			seq.AppendCallback(() => {
				RocketLineV(new ZCoordinate(co.x - 1, co.y), new ZCoordinate(co.x - 1, edges[3, 0]), new ZCoordinate(co.x - 1, edges[2, 0]), waitTime).Play();
				RocketLineV(new ZCoordinate(co.x, co.y), new ZCoordinate(co.x, edges[3, 1]), new ZCoordinate(co.x, edges[2, 1]), waitTime).Play();
				RocketLineV(new ZCoordinate(co.x + 1, co.y), new ZCoordinate(co.x + 1, edges[3, 2]), new ZCoordinate(co.x + 1, edges[2, 2]), waitTime).Play();
			});


			return new IEraseAnim[] { new ZTweenAnim(seq) };
		}

		/// <summary>
		/// Plays the sound and effect at the first element, then releases both views after
		/// FULLSCREEN_DELAY segments.
		/// </summary>
		public IEraseAnim[] FullScreenErase(ZEraseElement from, ZEraseElement to) {
			if (_isBot)
				return null;

			float waitTime = (float)ZEraseConfig.segConfig.FULLSCREEN_DELAY * ZEraseConfig.segConfig.SecPerSeg;
			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(()=>{
				PlayAudio("m_color_color");
				FxWithDuration("FX_ts_C", from.coordinate, 2f);
			});
			seq.AppendInterval(waitTime);
			seq.AppendCallback(()=>{
				ReleaseElementView(from);
				ReleaseElementView(to);
			});
			return new IEraseAnim[] { new ZTweenAnim(seq) };
		}

		//combie
		public IEraseAnim[] MagicErase(ZEraseElement center, ZEraseElement magic, ZCoordinate[] targets, uint[] delayTimes, uint[] rayTimes, uint duration) {
			if (_isBot)
				return null;

			if (targets == null || targets.Length <= 0) {
				ReleaseElementView(magic);
				return null;
			}

			Sequence seq = DOTween.Sequence();

			if (targets.Length > 0) {

				seq.AppendCallback(() => {
					//first fx
					FxWithDuration("fx_ts_B", center.coordinate, (float)duration * ZEraseConfig.segConfig.SecPerSeg);
				});

				seq.AppendCallback(() => {
					PlayAudio("m_color_erase");
					for (int i = 0; i < targets.Length; i++) {

						ZCoordinate target = targets[i];

						float delayTime = (float)delayTimes[i] * ZEraseConfig.segConfig.SecPerSeg;
						float moveTime = (float)rayTimes[i] * ZEraseConfig.segConfig.SecPerSeg;

						FxWithDuration("FX_ts_tuowei", center.coordinate, moveTime + 1.0f, delayTime, fxObj => {
							fxObj.transform.DOLocalMove(target.ToMapPosition(), moveTime);
						});
						// The hit effect starts when the tracer arrives and lasts exactly until
						// the shared end time, so every target's hit ends together.
						FxWithDuration("FX_ts_A", target, (float)duration * ZEraseConfig.segConfig.SecPerSeg - delayTime - moveTime, delayTime + moveTime);
						FxWithDuration("FX_ts_D", target, (float)1, (float)duration * ZEraseConfig.segConfig.SecPerSeg);
					}
				});
				seq.AppendInterval((float)duration * ZEraseConfig.segConfig.SecPerSeg);
				seq.AppendCallback(() => {
					ReleaseElementView(magic);
				});
			}

			return new IEraseAnim[] { new ZTweenAnim(seq) };
		}

		/// <summary>
		/// Slides the view into the merge cell and releases it when it gets there. When the move is
		/// along one line, a second animation squashes the view along that line. The squash
		/// sequence starts at once while the move waits 0.06 seconds, so the squash ends about 0.06
		/// seconds before the view arrives. A diagonal move has no squash.
		/// </summary>
		public IEraseAnim[] CombieToSpecial(ZEraseElement e, ZCoordinate to) {
			if (_isBot)
				return null;

			if (e == null)
				return null;

			Vector2 world_end = _mapBoard.Coordinate2Pos(to);
			// For example, if Combie_Special_Seg times SecPerSeg were 0.4, waitTime would be 0.35.
			// The squash would then take 0.06, hold 0.1 and shrink for 0.19, while the move ends
			// at 0.41.
			float waitTime = (float)ZEraseConfig.segConfig.Combie_Special_Seg * ZEraseConfig.segConfig.SecPerSeg - 0.05f;

			float startScaleTime = 0.06f;
			float intervalTime = 0.1f;
			float endScaleTime = waitTime - startScaleTime;

			List<IEraseAnim> animList = new List<IEraseAnim>();
			Sequence seq = null;
			if (e.view != null) {
				seq = DOTween.Sequence();
				seq.AppendInterval(startScaleTime);
				seq.AppendCallback(() => {
					PlayAudio("m_combine");
				});
				seq.Append(e.view.transform.DOLocalMove(world_end, waitTime).SetEase(Ease.InSine).OnComplete(() => {
					ReleaseElementView(e);
				}));
				animList.Add(new ZTweenAnim(seq));

				ZCoordinate co = e.coordinate;
				if (co.x == to.x) {
					seq = DOTween.Sequence();
					seq.Append(e.view.transform.DOScale(new Vector3(0.8f, 1.1f, 1.0f), startScaleTime));
					seq.AppendInterval(intervalTime);
					seq.Append(e.view.transform.DOScale(new Vector3(0.8f, 0.5f, 1.0f), endScaleTime - intervalTime));

					animList.Add(new ZTweenAnim(seq));
				} else if (e.coordinate.y == to.y) {
					seq = DOTween.Sequence();
					seq.Append(e.view.transform.DOScale(new Vector3(1.1f, 0.8f, 1.0f), startScaleTime));
					seq.AppendInterval(intervalTime);
					seq.Append(e.view.transform.DOScale(new Vector3(0.5f, 0.8f, 1.0f), endScaleTime - intervalTime));

					animList.Add(new ZTweenAnim(seq));
				}


			}

			if (NeedFlyTarget(e)) {
				animList.Add(FlyToTarget(e, false));
			}

			return animList.ToArray();
		}


		public IEraseAnim[] CombieErase(ZEraseElement element) {
			if (_isBot)
				return null;

			List<IEraseAnim> animList = new List<IEraseAnim>();

			// This uses Unity's object truth test, so a destroyed view counts as missing as well
			// as a null one. The view waits 0.15 seconds, shrinks over 0.15 and is released.
			if (element.view) {
				Sequence seq = DOTween.Sequence();
				seq.AppendInterval(0.15f);
				seq.Append(element.view.transform.DOScale(0.0f, 0.15f));
				seq.OnComplete(() => {
					ReleaseElementView(element);
				});
				animList.Add(new ZTweenAnim(seq));
			}

			if (NeedFlyTarget(element)) {
				animList.Add(FlyToTarget(element, false));
			}

			return animList.ToArray();
		}

		/// <summary>
		/// The new special piece's view is created at call time at zero scale, so it is invisible
		/// until the sequence runs. After the effect and 0.15 seconds it grows to full size over
		/// waitTime minus 0.05, finishing about 0.1 seconds after waitTime. Returns null when no
		/// view could be created.
		/// </summary>
		public IEraseAnim[] CombieTurn(ZEraseElement element, float delay = 0.0f) {
			if (_isBot)
				return null;

			//create again
			float waitTime = (float)ZEraseConfig.segConfig.Combie_Special_Seg * ZEraseConfig.segConfig.SecPerSeg;
			ZEraseElementView view = CreateElementView(element);
			if (view != null) {
				view.transform.localScale = Vector3.zero;
				Sequence seq = DOTween.Sequence();
				float scaleTime = 0.15f;
				seq.AppendCallback(() => {
					FxWithDuration("fx_ronghe_A", element.coordinate, 2.0f);
				});
				seq.AppendInterval(scaleTime);
				seq.Append(element.view.transform.DOScale(1.0f, waitTime - scaleTime + 0.1f).SetEase(Ease.OutBack, 3.5f));
				return new IEraseAnim[] { new ZTweenAnim(seq) };
			}
			return null;
		}


		public IEraseAnim[] SandLevelDown(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0.0f) {
			if (_isBot)
				return null;

			Sequence seq = DOTween.Sequence();
			// The effect name comes from the element's enum value counted from 23. For example, a
			// value of 23 gives "fx_sand1" and 24 gives "fx_sand2".
			string fxName = "fx_sand" + ((int)oldElement.name - 23 + 1);
			seq.AppendCallback(() => {
				PlayAudio("m_ceramic");
				FxWithDuration(fxName, oldElement.coordinate, 4.0f);
				ReleaseElementView(oldElement);
				CreateElementView(newElement);
			});

			return new IEraseAnim[] { new ZTweenAnim(seq) };
		}

		/// <summary>
		/// NeedFlyTarget excludes SAND, so this raises the counter directly with no flyer. The view
		/// is released and the effect plays in the same callback.
		/// </summary>
		public IEraseAnim[] SandErase(ZEraseElement e) {
			if (_isBot)
				return null;

			if (e == null) {
				return null;
			}

			string fxName = "fx_sand" + ((int)e.name - 23 + 1);

			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(() => {
				IncreaseTargetDisplay(ZLvTarget.SAND);
				PlayAudio("m_ceramic");
				ReleaseElementView(e);
				FxWithDuration(fxName, e.coordinate, 4.0f);
			});

			return new IEraseAnim[] { new ZTweenAnim(seq) };
		}

		/// <summary>
		/// Flies to the target when needed. Otherwise it raises the BUBBLE counter directly,
		/// releases the view and plays the bubble effect.
		/// </summary>
		public IEraseAnim BubbleErase(ZEraseElement e) {
			if (_isBot)
				return null;

			if (e == null) {
				return null;
			}

			if (NeedFlyTarget(e)) {
				return FlyToTarget(e, true);
			}

			string fxName = "FX_BUBBLE";
			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(() => {
				IncreaseTargetDisplay(ZLvTarget.BUBBLE);
				PlayAudio("m_ceramic");
				ReleaseElementView(e);
				FxWithDuration(fxName, e.coordinate, 4.0f);
			});
			return new ZTweenAnim(seq);
		}

		/// <summary>
		/// Swaps the old view for the new one after delay, with no effect or sound. The new view
		/// may be null if the element has left its cell.
		/// </summary>
		public IEraseAnim[] SimpleModify(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0.0f) {
			if (_isBot)
				return null;

			Sequence seq = DOTween.Sequence();
			seq.AppendInterval(delay);
			seq.AppendCallback(() => {
				ReleaseElementView(oldElement);
				CreateElementView(newElement);
			});

			return new IEraseAnim[] { new ZTweenAnim(seq) };
		}


		/// <summary>
		/// The generator effect plays at the new element's coordinate together with the view swap
		/// after delay.
		/// </summary>
		public IEraseAnim[] CollectionGenModify(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0.0f) {
			if (_isBot)
				return null;

			Sequence seq = DOTween.Sequence();
			seq.AppendInterval(delay);
			seq.AppendCallback(() => {
				FxWithDuration("FX_collection_gen", newElement.coordinate, 1.0f);
				PlayAudio("m_drop_basket");
				ReleaseElementView(oldElement);
				CreateElementView(newElement);
			});

			return new IEraseAnim[] { new ZTweenAnim(seq) };
		}

		/// <summary>
		/// The effect depends on the old element's level: level 3 uses the alternate effect, and
		/// every other level uses the default.
		/// </summary>
		public IEraseAnim[] JamBagModify(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0.0f) {
			if (_isBot)
				return null;

			string fxName = "FX_jam_bag2";
			if (oldElement.level == 3) {
				fxName = "FX_jam_bag3";
			}

			Sequence seq = DOTween.Sequence();
			seq.AppendInterval(delay);
			seq.AppendCallback(() => {
				FxWithDuration(fxName, newElement.coordinate, 1.0f);
				PlayAudio("m_carpet_break");
				ReleaseElementView(oldElement);
				CreateElementView(newElement);
			});

			return new IEraseAnim[] { new ZTweenAnim(seq) };

		}
		
		/// <summary>
		/// Same level rule as JamBagModify: level 3 picks the alternate gift effect.
		/// </summary>
		public IEraseAnim[] GiftBoxModify(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0.0f) {
			if (_isBot)
				return null;

			string fxName = "FX_gift_B";
			if (oldElement.level == 3) {
				fxName = "FX_gift_C";
			}
			
			Sequence seq = DOTween.Sequence();
			seq.AppendInterval(delay);
			seq.AppendCallback(() => {
				FxWithDuration(fxName, newElement.coordinate, 1.0f);
				PlayAudio("m_gift_box");
				ReleaseElementView(oldElement);
				CreateElementView(newElement);
			});

			return new IEraseAnim[] { new ZTweenAnim(seq) };
		}

		/// <summary>
		/// A trail flies from the remaining-time label in TIME mode, or from the moves label
		/// otherwise, to the new element's cell. On arrival the old view is swapped for the new one
		/// under an explosion. Flight time is distance divided by 1200, capped at one second. For
		/// example, 600 units take 0.5 seconds and 1800 units take one second.
		/// </summary>
		public IEraseAnim[] BonusModeTurnSpecial(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0.0f) {
			if (_isBot)
				return null;

			Vector3 fromPos = Vector3.zero;
			//limitTime, limitMove
			if (_runtimeData.mode == ZMapMode.TIME) {
				fromPos = _mapBoard.World2Local(_gameUI.limitLabelTime.transform.position);
			} else {
				fromPos = _mapBoard.World2Local(_gameUI.limitLabelMove.transform.position);
			}
			Vector3 toPos = _mapBoard.Coordinate2Pos(newElement.coordinate);
			// The curve passes halfway across in x and 70 percent of the way down in y before
			// reaching the cell.
			Vector3 handlePos = new Vector3((fromPos.x + toPos.x) * 0.5f, fromPos.y + (toPos.y - fromPos.y) * 0.7f, toPos.z);
			float duration = Math.Min(1.0f, Vector3.Distance(fromPos, toPos) / 1200.0f);
			Sequence seq = DOTween.Sequence();
			seq.AppendInterval(delay);
			seq.AppendCallback(() => {
				string fxName1 = "FX_jiesuan_tuowei";
				PlayAudio("m_steps_return");
				// The trail is handled here rather than through FxWithDuration, because its start
				// position is a label's local position and its path is its own. It goes back to
				// the pool five seconds after it lands, so its particles can fade out.
				GameObject fxObj = Singleton<ZEraseElementPool>.Instance.GetFx(fxName1, _mapBoard.currentMapGrid.effectRoot);
				fxObj.transform.localPosition = fromPos;
				ParticleSystem particle = fxObj.GetComponent<ParticleSystem>();
				if (particle != null) {
					particle.Stop();
					particle.Play();
				}
				fxObj.SetActive(true);
				Sequence seq2 = DOTween.Sequence();
				seq2.Append(fxObj.transform.DOLocalPath(new Vector3[] { handlePos, toPos }, duration, PathType.CatmullRom, PathMode.Full3D));
				seq2.AppendInterval(5.0f);
				seq2.Play().OnComplete(() => {
					Singleton<ZEraseElementPool>.Instance.PutFx(fxName1, fxObj);
				});
			});

			seq.AppendInterval(duration);
			seq.AppendCallback(() => {
				//这里加个爆炸特效
				string fxName = "fx_shizi_baozha";
				PlayAudio("m_booster_put");
				GameObject fxObj = Singleton<ZEraseElementPool>.Instance.GetFx(fxName, _mapBoard.currentMapGrid.effectRoot);
				fxObj.transform.localPosition = toPos;

				// The explosion goes back to the pool two seconds later through a separate
				// sequence, independent of the returned animation.
				DoTweenDelay(() => {
					Singleton<ZEraseElementPool>.Instance.PutFx(fxName, fxObj);
				}, 2.0f);

				ReleaseElementView(oldElement);
				CreateElementView(newElement);
			});
			return new IEraseAnim[] { new ZTweenAnim(seq) };
		}

		/// <summary>
		/// Everything happens at call time, with no tween. The sound plays and the views swap at
		/// once, and nothing is returned to wait on.
		/// </summary>
		public IEraseAnim[] MagicTurnElement(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0.0f) {
			if (_isBot)
				return null;

			PlayAudio("m_booster_put");
			ReleaseElementView(oldElement);
			CreateElementView(newElement);
			return null;
		}


		/// <summary>
		/// A swappable hint pulses in scale through 1.2, 0.8, 1.1 and 0.9 back to 1 over 1.2
		/// seconds. A piece that cannot be swapped wobbles between -10 and 10 degrees and back to
		/// level over 0.9 seconds.
		/// </summary>
		public IEraseAnim Hint(ZEraseElement e, bool canSwap) {
			if (_isBot)
				return null;

			if (e == null || e.view == null) {
				return null;
			}
			Sequence seq = DOTween.Sequence();
			if (canSwap) {
				seq.Append(e.view.transform.DOScale(1.2f, 0.2f));
				seq.Append(e.view.transform.DOScale(0.8f, 0.2f).SetEase(Ease.InBack));
				seq.Append(e.view.transform.DOScale(1.1f, 0.2f));
				seq.Append(e.view.transform.DOScale(0.9f, 0.2f).SetEase(Ease.InBack));
				seq.Append(e.view.transform.DOScale(1.0f, 0.4f).SetEase(Ease.OutBounce));
			} else {
				seq.Append(e.view.transform.DOLocalRotate(new Vector3(0, 0, -10), 0.15f).SetEase(Ease.InSine));
				seq.Append(e.view.transform.DOLocalRotate(new Vector3(0, 0, 10), 0.30f).SetEase(Ease.InSine));
				seq.Append(e.view.transform.DOLocalRotate(new Vector3(0, 0, -10), 0.30f).SetEase(Ease.InSine));
				seq.Append(e.view.transform.DOLocalRotate(new Vector3(0, 0, 0.0f), 0.15f).SetEase(Ease.InSine));
			}
			return null;
		}

		/// <summary>
		/// Both views are released at the moment the sequence starts, and the large explosion
		/// covers their place. The push uses the double-bomb area and waits PUSH_DOUBLE_BOMB_WAIT
		/// before starting. The sound follows 0.4 seconds later.
		/// </summary>
		public IEraseAnim[] SuperBombErase(ZEraseElement center, ZEraseElement another) {
			if (_isBot)
				return null;

			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(() => {
				ReleaseElementView(center);
				ReleaseElementView(another);
				string fxName = "FX_baozha_C";
				FxWithDuration(fxName, center.coordinate, 4.0f);
				var seg = ZEraseConfig.segConfig;
				BombAreaPush(center.coordinate, seg.PUSH_DOUBLE_BOMB_AREA, seg.PUSH_BOMB_FORCE, seg.PUSH_BOMB_SPEED, seg.PUSH_DOUBLE_BOMB_WAIT);
			});
			seq.AppendInterval(0.4f);
			seq.AppendCallback(()=> {
				PlayAudio("m_double_bomb");
			});
			return new IEraseAnim[] { new ZTweenAnim(seq) };
		}

		/// <summary>
		/// Creates a view right away, only for an element still in a cell that has none yet. It
		/// returns no animation.
		/// </summary>
		public IEraseAnim DropGen(ZEraseElement e) {
			if (_isBot)
				return null;

			if (e.view == null && e.isInCell == true) {
				_mapBoard.CreateElement(e);
			}
			return null;
		}

		/// <summary>
		/// The view is created at once. With a delay above about zero it is hidden, then shown
		/// after the delay if the element is still in its cell. With no delay it is visible
		/// immediately and null is returned.
		/// </summary>
		public IEraseAnim[] SimpleGen(ZEraseElement e, float delay = 0.0f) {
			if (_isBot)
				return null;

			ZEraseElementView elementView = CreateElementView(e);
			if (delay > 0.000001f) {
				if (elementView != null) {
					elementView.gameObject.SetActive(false);
				}
				Sequence seq = DOTween.Sequence();
				seq.AppendInterval(delay);
				seq.AppendCallback(() => {
					if (e.isInCell && elementView != null && elementView.gameObject != null) {
						elementView.gameObject.SetActive(true);
					}
				});
				return new IEraseAnim[] { new ZTweenAnim(seq) };
			}
			return null;
		}

		/// <summary>
		/// NeedFlyTarget excludes JAM, so the counter goes up directly when the sequence starts.
		/// The jam view appears three quarters of the way through the effect. For example, a
		/// 0.8-second effect shows the view at 0.6 seconds.
		/// </summary>
		public IEraseAnim[] GenJam(ZEraseElement e, float delay = 0.0f) {
			if (_isBot)
				return null;

			float duration = (float)ZEraseConfig.segConfig.JAM_GEN_SEG* ZEraseConfig.segConfig.SecPerSeg;

			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(() =>
			{
				IncreaseTargetDisplay(ZLvTarget.JAM);
				PlayAudio("m_carpet");
				FxWithDuration("fx_jam", e.coordinate, duration);
			});
			seq.AppendInterval(duration * 3.0f / 4.0f);
			seq.AppendCallback(() =>
			{
				CreateElementView(e);
			});
			return new IEraseAnim[] { new ZTweenAnim(seq) };
		}

		/// <summary>
		/// Flies the energy rocket from the UI energy root to a cell, moved to a dish's current
		/// plant as in FlyPlane. duration is set at call time to two seconds plus the UI prepare
		/// time, and stays 0 in bot mode. EnergyPrepare runs when the sequence starts and the
		/// rocket appears after the prepare time. The path uses FlyPlane's steering in world space,
		/// from the plane's current heading, with every turn in the negative direction.
		/// </summary>
		public IEraseAnim EnergySpade(ZEraseFlow bundle, ZCoordinate co, out float duration) {
			duration = 0;
			if (_isBot)
				return null;

			ZEraseElement element = bundle.eraseMap.GetElement(co, ZElementLayer.OBJECT, ZCellShape.CENTER);

			if (element != null && element.name == ZElementName.DISH) {
				ZCoordinate[] offsets = new ZCoordinate[]{ new ZCoordinate(1, 0),
				new ZCoordinate(0, 0),
				new ZCoordinate(1, 1),
				new ZCoordinate(0, 1)};
				int level = element.GetCommonValue(ZEraseElement.CommonIntKey.LEVEL);
				co = element.coordinate + offsets[level - 1];
			}
			Vector3 toPos = _mapBoard.Coordinate2WordPos(co);

			Vector3 fromPos = _gameUI.energyRoot.transform.position;
			// The start takes the target's z, so the straight-line check between path points and
			// target works in the board plane.
			fromPos.z = toPos.z;

			float tempDuration = 2f;
			float prepareTime = _gameUI.ENERGY_PREPARE_TIME;
			duration = tempDuration + prepareTime;
			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(() =>
			{
				FxWithDuration("FX_tishi", co, 2.0f);
				float angle = 2.0f;
				float radius = 15;
				PlayAudio("m_airplane_start");
				_gameUI.EnergyPrepare();
				FxWithDuration("fx_energy_rocket", co, tempDuration, prepareTime, fxObj =>
				{
					PlayAudio("m_airplane_fly");
					ZErasePlaneElement shadow = fxObj.GetComponent<ZErasePlaneElement>();

					fxObj.transform.position = fromPos;

					shadow.SetShadow(tempDuration);

					List<Vector3> path = new List<Vector3>();

					Transform temp = fxObj.transform;

					Quaternion dir = shadow.main.rotation;
					for (int i = 0; true; ++i) {
						Vector3 v = shadow.main.right * radius;
						temp.position = new Vector3(temp.position.x + v.x, temp.position.y + v.y, temp.position.z);
						path.Add(temp.position);
						Vector3 next = toPos - temp.position;
						next = next.normalized;
						if ((i > 46 && Vector3.Dot(next, shadow.main.right) > 0.94f) || i >= 180) {
							break;
						}
						angle += 0.05f;
						float rotate = Math.Min(5.0f, angle);
						//minus always
						rotate = -rotate;
						shadow.main.Rotate(new Vector3(0, 0, rotate));
					}
					temp.position = fromPos;
					shadow.main.rotation = dir;


					path.Add(toPos);

					Tween tween = fxObj.transform.DOPath(path.ToArray(), tempDuration, PathType.Linear, PathMode.Full3D).SetEase(Ease.InSine);
					Vector3 lastPos = shadow.main.position;
					tween.OnUpdate(() =>
					{
						Vector3 offset = fxObj.transform.position - lastPos;
						offset = offset.normalized;
						shadow.main.right = offset;
						shadow.shadow.rotation = shadow.main.rotation;
						lastPos = shadow.main.position;

					});
				},
				//onFinish
				fxObj => {
					_gameUI.EnergyEnd();
					PlayAudio("m_cross_2");
					FxWithDuration("fx_shizi_baozha", co, 2.0f);

				});

			});
			return new ZTweenAnim(seq);
		}

		/// <summary>
		/// The hammer effect lasts duration plus 0.5 seconds, and the hit sound plays at 80 percent
		/// of duration. For example, a duration of 1 gives the sound at 0.8 seconds and removes the
		/// effect at 1.5.
		/// </summary>
		public IEraseAnim Hammer(ZCoordinate co, float duration) {
			if (_isBot)
				return null;

			Sequence seq = DOTween.Sequence();
			seq.AppendCallback(() =>
			{
				string fxHammer = "fx_chuizi";
				FxWithDuration(fxHammer, co, duration + 0.5f);
			});
			seq.AppendInterval(duration * 0.8f);
			seq.AppendCallback(() => {
				Singleton<ZEventManager>.Instance.Send(GameEvents.PlaySound.Create("m_one_erase"));
			});

			return new ZTweenAnim(seq);
		}

		/// <summary>
		/// Flies a copy of the generated element from the generator to its cell. delay is the
		/// flight in segments: distance divided by 128, times Collection_Fly_Seg, rounded up and
		/// clamped to 40..80. For example, with Collection_Fly_Seg 15, 256 units give 30, which
		/// becomes 40, and 1024 units give 120, which becomes 80. The caller can use delay to time
		/// the new element's arrival.
		/// </summary>
		public IEraseAnim CollectionGen(ZEraseElement e, ZCoordinate co, ZElementName gen, out int delay) {
			delay = 0;
			if (_isBot)
				return null;

			Vector3 toPos = _mapBoard.Coordinate2Pos(co);
			Vector3 fromPos = e.coordinate.ToMapPosition();
			float distance = Vector3.Distance(fromPos, toPos);
			float genDelay = distance / 128.0f * (float)ZEraseConfig.segConfig.Collection_Fly_Seg;
			delay = Mathf.CeilToInt(genDelay);
			delay = Mathf.Clamp(delay, 40, 80);
			float duration = (float)delay * ZEraseConfig.segConfig.SecPerSeg;
			Sequence seq = DOTween.Sequence();

			seq.AppendCallback(() =>
			{
				ReleaseElementView(e);
				PlayAudio("m_drop_basket");
				FxWithDuration("FX_collection_gen", e.coordinate, 1.0f);
				// The flyer travels for duration minus 0.1 and lives duration plus 0.1, so it is
				// still present when the landing sound plays at duration.
				FxWithDuration("fx_fly_target", e.coordinate, duration + 0.1f, 0, fxObj =>
				{
				ZEraseFlyElement flyElement = fxObj.GetComponent<ZEraseFlyElement>();
				flyElement.SetElement(new ZEraseElement(gen, ZCellShape.CENTER));

				flyElement.transform.DOLocalMove((Vector2)toPos, duration - 0.1f);
				flyElement.FlyUpWithDuration(duration - 0.1f, 256, _mapBoard);

				Singleton<ZEventManager>.Instance.Send(GameEvents.PlaySound.Create("m_drop_jump"));
				});
			});
			
			seq.AppendInterval(duration);
			seq.AppendCallback(() =>
			{
				PlayAudio("m_drop_landing");
			});

			return new ZTweenAnim(seq);
		}

		/// <summary>
		/// Follows CollectionGen's timing, but with a 0.16-second margin. At arrival it plays an
		/// explosion and the combine sound at the target cell, in place of the landing sound.
		/// </summary>
		public IEraseAnim GiftBox(ZEraseElement e, ZCoordinate co, ZElementName gen, out int delay) {
			delay = 0;

			if (_isBot)
				return null;

			Vector3 toPos = _mapBoard.Coordinate2Pos(co);
			Vector3 fromPos = e.coordinate.ToMapPosition();
			float distance = Vector3.Distance(fromPos, toPos);
			float genDelay = distance / 128.0f * (float)ZEraseConfig.segConfig.Collection_Fly_Seg;
			delay = Mathf.CeilToInt(genDelay);
			delay = Mathf.Clamp(delay, 40, 80);
			float duration = (float)delay * ZEraseConfig.segConfig.SecPerSeg;
			string FxName = "FX_gift_A";
			Sequence seq = DOTween.Sequence();

			seq.AppendCallback(() =>
			{
				ReleaseElementView(e);
				PlayAudio("m_gift_box");
				FxWithDuration(FxName, e.coordinate, 1.0f);
				FxWithDuration("fx_fly_target", e.coordinate, duration + 0.1f, 0, fxObj =>
				{
				ZEraseFlyElement flyElement = fxObj.GetComponent<ZEraseFlyElement>();
				flyElement.SetElement(new ZEraseElement(gen, ZCellShape.CENTER));

				flyElement.transform.DOLocalMove((Vector2)toPos, duration - 0.16f);
				flyElement.FlyUpWithDuration(duration - 0.16f, 256, _mapBoard);

				Singleton<ZEventManager>.Instance.Send(GameEvents.PlaySound.Create("m_drop_jump"));
				});
			});
			seq.AppendInterval(duration - 0.16f);
			seq.AppendCallback(() => {
				FxWithDuration("fx_shizi_baozha", co, 2.0f);
				PlayAudio("m_combine");
			});

			return new ZTweenAnim(seq);

		}
		
		/// <summary>
		/// Everything runs at call time with nothing returned. The element's view must be a
		/// ZEraseEnergyBombView, because it is cast without a check.
		/// </summary>
		public IEraseAnim IncreaseEnergy(ZEraseElement e, float delay = 0.0f) {
			if (_isBot)
				return null; 

			string fxName = "fx_dj_dingshi_A";
			FxWithDuration(fxName, e.coordinate, 1f);
			PlayAudio("m_energy_num");
			((ZEraseEnergyBombView)e.view).EnergyChanged();
			return null;
		}

		/// <summary>
		/// Curves a view from where it is, round a point near the board center, to its element's
		/// new cell. The curve's handle lies beside the halfway point between view and center,
		/// pushed out sideways by half their distance. Each piece waits a random 5 to 19 extra
		/// segments and moves for that many fewer, so every piece ends at the same total of
		/// Shuff_Animation_Waite_Seg plus Shuff_Animation_Seg.
		/// </summary>
		public IEraseAnim Shuffle(ZEraseElement e) { 
			if (_isBot)  
				return null; 

			if (e == null || e.view == null) {
				return null;
			} 
			Vector3 center = _mapBoard.GetMapBoardCenter();
			center.x = center.x + 2;
			center.y = center.y + 2; 
			Vector3 dst = e.view.transform.localPosition;
			center.z = dst.z;
			Vector3 base1 = (e.view.transform.localPosition - center);
			Vector3 normal = new Vector3(0, 0, -1);
			// Crossing with the backward z axis gives a direction in the board plane at right
			// angles to the line from the center. That makes all the pieces swirl the same way
			// round the board.
			Vector3 base2 = Vector3.Cross(base1.normalized, normal);
			Vector3 handle = center + base1 / 2.0f + base2 * (base1.magnitude / 2.0f);
			uint waitTime_seg = (uint)UnityEngine.Random.Range(5, 20);
			float waitTime = (ZEraseConfig.segConfig.Shuff_Animation_Waite_Seg + waitTime_seg) * ZEraseConfig.segConfig.SecPerSeg;
			float time = (ZEraseConfig.segConfig.Shuff_Animation_Seg - waitTime_seg) * ZEraseConfig.segConfig.SecPerSeg;

			Sequence seq = DOTween.Sequence();
			seq.AppendInterval(waitTime);
			Vector3 world_dst = _mapBoard.Coordinate2Pos(e.coordinate);
			world_dst.z = e.view.transform.localPosition.z;

			seq.Append(e.view.transform.DoBezier(handle, center, world_dst, time, Space.Self).SetEase(Ease.OutBack,0.8f));
			return new ZTweenAnim(seq);
		}

		/// <summary>
		/// The shuffle effect lasts the full wait plus move time of the shuffle. It is created on
		/// coordinate (0,0) and then moved to the board center in onBegin.
		/// </summary>
		public IEraseAnim ShuffleFx() {
			if (_isBot)
				return null; 

			Vector3 center = _mapBoard.GetMapBoardCenter();

			float total_Seg = ZEraseConfig.segConfig.Shuff_Animation_Seg + ZEraseConfig.segConfig.Shuff_Animation_Waite_Seg;
			float time = total_Seg * ZEraseConfig.segConfig.SecPerSeg;
			PlayAudio("m_shuffle");
			FxWithDuration("fx_ui_dj_A", new ZCoordinate(0, 0), time, 0, fxObject => {
				fxObject.transform.localPosition = center;
			});
			return null;
		}

		/// <summary>
		/// The view is set to zero scale and every sprite to full transparency at call time, so it
		/// stays hidden until the sequence runs. It then grows with an OutBack overshoot and fades
		/// each sprite back to its own color over one second. SetDelay moves the whole reveal
		/// later.
		/// </summary>
		public IEraseAnim Appearance(ZEraseElement e, float delay) {
			if (_isBot)
				return null ;

			Sequence seq = DOTween.Sequence();
			e.view.transform.localScale = Vector3.zero;

			seq.Append(e.view.transform.DOScale(Vector3.one * 1.0f, 1.0f).SetEase(Ease.OutBack, 2.6f));

			var srs = e.view.GetComponentsInChildren<SpriteRenderer>();

			foreach (SpriteRenderer sr in srs) {
				Color color = sr.color;
				Color target = sr.color;
				target.a = 0.0f;
				sr.color = target;
				seq.Join(sr.DOColor(color, 1.0f));
			}
			seq.SetDelay(delay);
			return new ZTweenAnim(seq);
		}

		/// <summary>
		/// Pushes every cell within a circle of radius range away from co. The force falls to zero
		/// at the rim and the delay grows to delay plus speed there. The center cell gets a zero
		/// vector. For example, with range 2, force 10, the cell at (+1,+1) sits at distance 1.414
		/// and gets about (4.14, 4.14) at delay plus 0.707 times speed.
		/// </summary>
		void BombAreaPush(ZCoordinate co, int range, int force, float speed, float delay = 0.0f) {
			for (int j = -range; j <= range; ++j) {
				for (int i = -range; i <= range; ++i) {
					float distance = (float)Math.Sqrt(i * i + j * j);
					if (distance <= range) {
						ZCoordinate target = new ZCoordinate(co.x + i, co.y + j);
						if (target.IsInBox(_eraseMap.width, _eraseMap.height)) {
							Vector2 dir = new Vector2(i, j);
							PushCell(target, dir.normalized * (range - distance) * force, delay + distance / range * speed);
						}
					}
				}
			}
		}

		/// <summary>
		/// Walks len cells from co in dir, pushing each cell on the line along dir at delay plus
		/// speed times its step. The cells up to range on either side are pushed outward at half
		/// force, 0.2 seconds earlier with a floor at zero. For example, from (3,3) going RIGHT
		/// with len 2 and includeStart false, the walk pushes (4,3) and (5,3).
		/// </summary>
		void LinePush(ZCoordinate co, ZDirection dir, int len, float speed, int range, int force, float delay = 0.0f, bool includeStart = true) {
			int s = 0;
			if (!includeStart) {
				s = 1;
			}
			for (int index = s; index <= len; ++index) {
				if (index > 0) {
					co = co + dir;
				}
				Vector2 v = ZEraseDefine.DirectionToVec(dir) * force;
				if (co.IsInBox(_eraseMap.width, _eraseMap.height)) {
					PushCell(co, v, delay + speed * index);
				}

				float backDelay = Math.Max(0.0f, delay - 0.2f);
				for (int k = -range; k <= range; ++k) {
					if (k == 0)
						continue;
					ZCoordinate target = ZCoordinate.invalid;
					v = Vector2.zero;
					if (dir == ZDirection.LEFT || dir == ZDirection.RIGHT) {
						target = new ZCoordinate(co.x, co.y + k);
						if (k > 0) {
							v = Vector2.up * force;
						} else if (k < 0) {
							v = Vector2.down * force;
						}
					} else {
						target = new ZCoordinate(co.x + k, co.y);
						if (k > 0) {
							v = Vector2.right * force;
						} else if (k < 0) {
							v = Vector2.left * force;
						}
					}
					PushCell(target, v * 0.5f, backDelay + speed * index);
				}
			}
		}

		/// <summary>
		/// Applies a delayed force only to the top OBJECT-layer element of a cell whose group is
		/// NORMAL, COIN, TIRE or JAM_BAG and whose view has a rigid body. Missing cells, empty
		/// cells and any other group are ignored.
		/// </summary>
		void PushCell(ZCoordinate co, Vector2 f, float delay) {
			ZEraseCell cell = _eraseMap.GetCell(co);
			if (cell == null) {
				return;
			}
			ZEraseElement e = cell.GetTopElement(ZElementLayer.OBJECT);
			if (e == null) {
				return;
			}
			if (e.layer != ZElementLayer.OBJECT) {
				return;
			}
			if (e.group == ZElementGroup.NORMAL ||
				e.group == ZElementGroup.COIN ||
				e.group == ZElementGroup.TIRE ||
				e.group == ZElementGroup.JAM_BAG) {
				if (e.view != null) {
					ZEraseElementRigidBody body = e.view.body;
					if (body != null) {
						body.AddForce(f, delay);
					}
				}
			}
		}
		
		/// <summary>
		/// Runs at call time: the ice view's own animation, a sound and a two-second effect at co.
		/// The view must have an Animation component, and nothing is returned to wait on.
		/// </summary>
		public IEraseAnim Iceberg(ZEraseElement e, ZCoordinate co) {
			if (_isBot)
				return null;

			Animation iceAnim = e.view.transform.GetComponent<Animation>();
			iceAnim.Play("fx_ice_berg");
			PlayAudio("m_ice_make");
			FxWithDuration("FX_ice_berg", co, 2.0f);
			return null;
		}
	}
}
