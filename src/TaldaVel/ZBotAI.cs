/*
 * Chooses a move for an automated player. Init must be called with an erase flow before GetMove,
 * because the map, runtime and flow are taken from it. GetMove rebuilds the candidate list by
 * simulating every double-tap and every right/up swap on the live map, restoring the map after
 * each swap. It then runs the decision stages in the order set by the success-mode flag. A stage
 * that returns true supplies finalMove; one that returns false may narrow flow.moves for the
 * stages after it. If no stage decides, null is returned.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TaldaVel
{
public class ZBotAI
{
    static ZPredefinedAnim _prefefinedAnim = new ZPredefinedAnim(null, false); //dummy object for uses it proerply.

    private ZAiDecisionFlow _aiFlow = new ZAiDecisionFlow();
    private ZEraseMap _eraseMap;
    private ZEraseRuntimeData _eraseRuntime;
    private ZEraseFlow _bundle;

    private bool _isInBonusMode;
    /// <summary>
    /// operatableWhileSegmentsNotEmpty reports true only while this counter is 0.
    /// </summary>
    private uint _operationBlockCount = 0;
    private bool _isSuccessMode;

    /// <summary>
    /// Stages run in this order, and the first one returning true ends the search.
    /// </summary>
    private static readonly ZAiDecision.AiDecisionType[] decisionNormalMode = new ZAiDecision.AiDecisionType[]
    {
        ZAiDecision.AiDecisionType.SPECIAL_SWAP,
        ZAiDecision.AiDecisionType.MERGE_OR_TARGET,
        ZAiDecision.AiDecisionType.OBSTACLE,
        ZAiDecision.AiDecisionType.FALL_BACK
    };

    /// <summary>
    /// Success mode inserts TARGET and MERGE_SPECIAL in place of MERGE_OR_TARGET.
    /// </summary>
    private static readonly ZAiDecision.AiDecisionType[] decisionSuccessMode = new ZAiDecision.AiDecisionType[]
    {
        ZAiDecision.AiDecisionType.SPECIAL_SWAP,
        ZAiDecision.AiDecisionType.TARGET,
        ZAiDecision.AiDecisionType.MERGE_SPECIAL,
        ZAiDecision.AiDecisionType.OBSTACLE,
        ZAiDecision.AiDecisionType.FALL_BACK
    };


    /// <summary>
    /// A TAP move sets only coFrom. msgRsp holds the simulated response whose patterns the decision
    /// stages score.
    /// </summary>
    public class AIMove
    {
        public AIMoveType type;
        public ZEraseMsgResponse msgRsp;
        public ZCoordinate coFrom;
        public ZCoordinate coTo;
    }
    
    public enum AIMoveType
     {
        SWAP,
        TAP,
    }

    public ZBotAI(bool successMode)
    {
         _isSuccessMode = successMode;
    }

    public ZEraseRuntimeData runtime {
        get {
            return _eraseRuntime;
        }
    }

    public ZEraseMap eraseMap {
        get {
            return _eraseMap;
        }
    }

    public ZPredefinedAnim prefinedAnim {
        get {
            return _prefefinedAnim;
        }
    }

    public bool isInBonusMode {
        get {
            return _isInBonusMode;
        }
    }

    public uint operationBlockCount {
        get {
            return _operationBlockCount;
        }
        set {
            _operationBlockCount = value;
        }
    }

    public bool operatableWhileSegmentsNotEmpty {
        get {
            return _operationBlockCount == 0;
        }
    }
	
	public void Init(ZEraseFlow bundle )
	{
        _bundle = bundle;
        _eraseRuntime = bundle.runtime;
        _eraseMap = bundle.eraseMap;
        _isInBonusMode = bundle.isInBonusMode;
    }
    
    
    /// <summary>
    /// Each adjacent pair is tried once, because swaps go only toward RIGHT and TOP from every
    /// cell.
    /// </summary>
    List<AIMove> AllPossibleMoves()
    {
        List<AIMove> list = new List<AIMove>();

        for(int x= 0; x < _eraseMap.width; x++)
        {
            for(int y = 0; y < _eraseMap.height; y++)
            {
                ZCoordinate co = new ZCoordinate(x,y);
                ZEraseCell cell = _eraseMap.GetCell(co);
                if (cell == null) continue;

                // A tap move is listed when the cell's center element responds to "double_tap";
                // its effect is simulated into a fresh response.
                ZEraseElement target = cell.MsgResponseTarget("double_tap", ZCellShape.CENTER);
                if( target != null)
                {
                    var rx = ZMsgUtil.SendMsg(target, ZPatternHelper.DoubleTapPattern(co), _bundle, new ZEraseMsgResponse());
                    list.Add(new AIMove{ type = AIMoveType.TAP, coFrom = co, msgRsp = rx});
                }

                ZEraseElement src = _eraseMap.GetElementOrEmpty(co, ZElementLayer.OBJECT);
                foreach(var dir in Check_Directions)
                {
                    ZCoordinate co2 = co + dir;
                    if(_eraseMap.CanSwap(co, co2) == false) continue;
                    ZEraseElement dest = _eraseMap.GetElementOrEmpty(co2, ZElementLayer.OBJECT);
                    if(dest == null) continue;
                    
                    // The swap is applied before pattern search, so FindErasePatterns sees the
                    // post-swap board, seeded with the two swapped elements.
                    _eraseMap.SwapElement(co, co2);
                    
                    
                    List<ZErasePattern> patterns = ZPatternUtil.FindErasePatterns(_eraseMap, new ZEraseElement[]{src, dest});
                    List<ZEraseMsg> msgs = ZPatternHelper.PatternMsgs(_eraseMap, patterns);

                    var r = ZSwapOverUtil.DoSwap(src, dest, msgs.ToArray(), _bundle, new ZEraseMsgResponse());

                        
                    ZEraseMsg[] notifySrcNMsgs = r.patterns.ToArray();
                    // Patterns carrying the "swap" message are delivered to the center element of
                    // each listed cell, and their effects are added into r.
                    foreach (ZEraseMsg n in notifySrcNMsgs)
                    {
                        if (n.msg.Equals("swap"))
                        {
                            foreach (ZCoordinate c in n.elements)
                            {
                                ZEraseCell ell = _eraseMap.GetCell(c);
                                if(ell == null) continue;

                                ZEraseElement element = ell.MsgTarget(n.msg, ZCellShape.CENTER);
                                if(element == null) continue;
                                ZMsgUtil.SendMsg(element, n, _bundle, r);
                            }
                        }
                    }
                    
                    // An invalid swap is undone and not listed.
                    if (r.swapType == ZEraseMsgResponse.SwapType.INVAILD)
                    {
                        _eraseMap.SwapElement(co, co2);
                        continue;
                    }
                    // The reverse swap is simulated with the map still swapped, then the map is
                    // restored. Both directions are listed: the reverse one with coFrom = co2, and
                    // the forward one below.
                    if (r.swapType == ZEraseMsgResponse.SwapType.IRREVERSIBLE)
                    {
                        ZEraseMsgResponse r2 = ZSwapOverUtil.DoSwap(dest, src, msgs.ToArray(), _bundle, new ZEraseMsgResponse());
                        _eraseMap.SwapElement(co, co2);
                        list.Add(new AIMove{ type = AIMoveType.SWAP, coFrom = co2, coTo = co, msgRsp = r2});
                    }
                    else
                    {
                        _eraseMap.SwapElement(co, co2);
                    }
                    list.Add(new AIMove{ type = AIMoveType.SWAP, coFrom = co, coTo = co2, msgRsp = r});
                    
                }
            }
        }
        return list;
    }
    
    public AIMove GetMove()
    {
        // The shared flow is reset so that moves and finalMove from the previous call don't leak
        // in.
        _aiFlow.Clear();
        _aiFlow.moves = AllPossibleMoves();
        var decisionList = _isSuccessMode ? decisionSuccessMode : decisionNormalMode;
        foreach (var d in decisionList)
        {
            ZAiDecision dd = ZAiDecision.GetDecision(d);
            if(dd.MakeDecision(_aiFlow, _bundle))
            {
                return _aiFlow.finalMove;
            }
        }

        return null;
    }   
    

    /// <summary>
    /// Limiting swaps to RIGHT and TOP avoids listing each pair twice, since LEFT and DOWN would
    /// repeat them from the other cell.
    /// </summary>
    static ZDirection[] Check_Directions = new []{ZDirection.RIGHT, ZDirection.TOP};            
}
}
