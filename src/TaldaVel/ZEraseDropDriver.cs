/*
 * Moves falling elements on the erase map every frame. Init turns the segConfig fall settings into
 * a start speed, a top speed and an acceleration, and it must run before Update. Update scans
 * every cell and takes the top object-layer element that still has drop moves. It spends a
 * per-frame distance budget on that element's queued moves and carries the cell's center elements
 * from CIRRUS to GROUND along with it. isDroping reports whether any element moved in the last
 * Update.
 */
using System;
using UnityEngine;

namespace TaldaVel
{
    public class ZEraseDropDriver
    {
        private float _initSpeed;
        private float _maxSpeed;
        private float _accelerate;

        private ZEraseMap _map;

        private bool _isDropping;
        public bool isDroping { get { return _isDropping; } }

        public void Init(ZEraseMap map)
        {
            _map = map;

            // The three values share one scale: 50 divided by FALL_INTERVAL, times the setting,
            // times 0.97. With FALL_INTERVAL 25 and FALL_INIT_SPEED 10, the start speed is
            // 50/25*10*0.97 = 19.4.
            _initSpeed = (50.0f / (float)ZEraseConfig.segConfig.FALL_INTERVAL * ZEraseConfig.segConfig.FALL_INIT_SPEED) * 0.97f;
            _maxSpeed = (50.0f / (float)ZEraseConfig.segConfig.FALL_INTERVAL * ZEraseConfig.segConfig.FALL_MAX_SPEED) * 0.97f;
            _accelerate = (50.0f / (float)ZEraseConfig.segConfig.FALL_INTERVAL * ZEraseConfig.segConfig.FALL_ACCELERATION) * 0.97f;
        }

        public void Update(float dt)
        {
            // The flag is cleared first and is set again only when an element with pending moves
            // and a view is found.
            _isDropping = false;
            for(int i = 0; i < _map.width; ++ i)
            {
                for (int j = 0; j < _map.height; ++j)
                {                    
                    ZCoordinate co = new ZCoordinate(i, j);
                    var cell = _map.GetCell(co);
                    if (cell == null )
                        continue;

                    var element = cell.GetTopElement(ZElementLayer.OBJECT);
                    if (element == null || !element.dropInfo.hasMove || element.view == null )
                        continue;

                    _isDropping = true;
                    var elementView = element.view;

                    // The speed starts at the larger of the start speed and the element's stored
                    // speed. It then grows by dt times the acceleration and is capped at the top
                    // speed.
                    var initFallingSpeed = Math.Max(_initSpeed, element.dropInfo.fallingSpeed);
                    var nextFallingSpeed = Math.Min(_maxSpeed, initFallingSpeed + dt * _accelerate);
                    // The cast applies to the sum, and the division by 2 is integer division. With
                    // speeds 19.4 and 21.0, (int)40.4 = 40 and 40/2 = 20, so a dt of 0.016 gives a
                    // 0.32 distance budget.
                    var aveFallingSpeed = dt * ((int)(initFallingSpeed + nextFallingSpeed) / 2);

                    initFallingSpeed = nextFallingSpeed;

                    element.dropInfo.fallingSpeed = initFallingSpeed;

                    // One frame's budget can finish several moves in a row; whatever is left after
                    // each arrival goes to the next move.
                    while (element.dropInfo.hasMove && aveFallingSpeed > 0)
                    {
                        var move = element.dropInfo.currentMove;

                        // Setup for a move runs once, on its first frame, because triggered is set
                        // here.
                        if (!move.triggered)
                        {
                            move.triggered = true;

                            if (move.isGen || move.isTans) // 第一次要去上一个从上一个的格子的位置下来
                            {
                                var newCoordinate = move.to + ZDirection.DOWNWARD;
                                var newPos = newCoordinate.ToMapPosition();
                                elementView.EndBounce();
                                elementView.transform.localPosition = new Vector3(newPos.x, newPos.y, 0);
                            }

                            elementView.ShowInGroundLayer(move.from, false);
                        }

                        // 一次移动和最终块的差
                        Vector2 oriPosition = new Vector2(elementView.transform.localPosition.x, elementView.transform.localPosition.y);
                        var toPos = move.to.ToMapPosition();
                        float distance = Vector2.Distance(oriPosition, toPos);

                        // When the target is closer than the remaining budget, the move completes
                        // and that distance is taken from the budget.
                        if (distance < aveFallingSpeed)
                        {
                            // arrived
                            aveFallingSpeed -= distance;

                            //进位
                            for (ZElementLayer layer = ZElementLayer.CIRRUS; layer <= ZElementLayer.GROUND; ++layer)
                            {
                                // Each center element of the cell with a view finishes its current
                                // move and snaps to the target. Any element left with no moves
                                // bounces with strength speed/80, returns to its ground layer and
                                // has its stored speed reset to 0.
                                var ele = cell.Get(layer, ZCellShape.CENTER);
                                if (ele == null)
                                    continue;

                                if (ele.view == null)
                                    continue;

                                ele.dropInfo.finishCurrentMove();
                                ele.view.transform.localPosition = new Vector3(toPos.x, toPos.y, 0);

                                if(!ele.dropInfo.hasMove)
                                {
                                    ele.view.DoBounce(toPos.y, initFallingSpeed / 80.0f);
                                    ele.view.ShowInGroundLayer(ele.coordinate, true);
                                    ele.dropInfo.fallingSpeed = 0;
                                }
                            }

                            // The loop ends once the top element has no moves left, even if budget
                            // remains.
                            if (!element.dropInfo.hasMove)
                            {
                                break; // all move do it ,GC !!!
                            }
                        }
                        else
                        {
                            // not
                            Vector2 resultPos = Vector2.Lerp(oriPosition, toPos, aveFallingSpeed / distance);
                            elementView.EndBounce();
                            elementView.transform.localPosition = new Vector3(resultPos.x, resultPos.y, 0);

                            if (element.layer != ZElementLayer.OBJECT)
                            {
                                //进位
                                for (ZElementLayer layer = ZElementLayer.CIRRUS; layer <= ZElementLayer.GROUND; ++layer)
                                {
                                    var ele = cell.Get(layer, ZCellShape.CENTER);
                                    if (ele == null)
                                        continue;

                                    if (ele.view == null)
                                        continue;

                                    ele.view.EndBounce();
                                    ele.view.transform.localPosition = new Vector3(resultPos.x, resultPos.y, 0);
                                }
                            }    

                            // The budget is spent, so this element is done for the frame.
                            break;
                        }

                    }
                }
            }
        }
    }
}
