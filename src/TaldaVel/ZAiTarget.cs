/*
 * Ranks moves by progress toward the level's goal targets and commits only a unique best.
 * FilterMoves first reads the goal list to learn whether collection targets exist and whether
 * neighbour cells should count. It then gathers every COLLECTION element on the board. Each move's
 * swap is applied temporarily. CellTargetScore is summed over the erased cells, and over their
 * neighbours when the message notifies them. A small bonus is added for SQUARE_ERASE endpoints,
 * and the swap is undone. The best-scoring moves, within a float tolerance, are returned.
 */
using System.Collections.Generic;

namespace TaldaVel
{
public class ZAiTarget : ZAiDecision
{
    public ZAiTarget()
    {
    }
   
    public override bool MakeDecision(ZAiDecisionFlow flow, ZEraseFlow bundle)
    {
        List<ZBotAI.AIMove> filtered = FilterMoves(bundle, flow.moves);
        // FilterMoves returns an empty list only when moves is empty, since zero-score moves tie
        // with the starting high score of 0.
        if (filtered.Count <= 0) return false;
        if (filtered.Count == 1)
        {
            flow.finalMove = filtered[0];
            return true;
        }
        
        // If no move scored anything, this re-assigns all moves and passes on to the next stage.
        flow.moves = filtered;
        return false;
    }



    private List<ZBotAI.AIMove> FilterMoves(ZEraseFlow bundle, List<ZBotAI.AIMove> moves)
    {
        // hasTarget is set only for the listed target kinds; without one of them, neighbour cells
        // of notifying messages are not scored.
        bool hasRKColletion = false;
        bool hasTarget = false;
        foreach( var t in bundle.runtime.goal.targets)
        {
            if(t.target == ZLvTarget.COLLECTION)
            {
            hasRKColletion = true;
            hasTarget = true;
            }
            else if( t.target == ZLvTarget.DIAMOND || t.target == ZLvTarget.PLANT ||
                 t.target == ZLvTarget.TOWEL || t.target == ZLvTarget.BREAD ||
                 t.target == ZLvTarget.BALLOON || t.target == ZLvTarget.JAM)
                hasTarget = true;
        }

        // The collection positions are read before any swap is simulated, so CellTargetScore
        // compares against their current positions.
        List<ZEraseElement> rkCollections = new List<ZEraseElement>();
        if(hasRKColletion)
        {
            for(int x = 0 ; x < bundle.eraseMap.width; x++)
            {
                for(int y = 0; y < bundle.eraseMap.height; y++)
                {
                        ZEraseElement e = bundle.eraseMap.GetElement(new ZCoordinate(x, y),ZElementLayer.OBJECT);
                        if(e != null && e.group == ZElementGroup.COLLECTION)
                        {
                            rkCollections.Add(e);
                        }
                }
            }
        }
        
        
        
        List<ZBotAI.AIMove> filtered = new List<ZBotAI.AIMove>();
        // This starts at 0, so when every move scores 0 all of them are kept as ties.
        float highScore = 0;
        foreach( var m in moves)
        {
            float score = 0;
           
            if(m.type == ZBotAI.AIMoveType.SWAP) bundle.eraseMap.SwapElement(m.coFrom, m.coTo);
            foreach (ZEraseMsg msg in m.msgRsp.patterns)
            {
                bool nm = hasTarget && ZMsgUtil.ShouldNotifyNeighbor(msg.msg);
                foreach (ZCoordinate c in msg.elements)
                {
                    score += CellTargetScore(bundle, rkCollections, msg.msg, c);
                    if (nm)
                    {
                        foreach (ZDirection d in ZEraseDefine.ALL_DIRS)
                        {
                            ZCoordinate cc = c + d;
                            if (bundle.eraseMap.IsInside(cc))
                            {
                                score += CellTargetScore(bundle, rkCollections, msg.msg, cc);
                            }
                        }
                    }
                }
            }

            ZEraseElement e1 = bundle.eraseMap.GetElement(m.coFrom, ZElementLayer.OBJECT);
            // The 0.02 bonus is read while the swap is still applied, so it looks at the element
            // that has moved onto each endpoint. It is small enough to only break near-ties
            // between target scores.
            if (e1 != null && e1.name == ZElementName.SQUARE_ERASE) score += 0.02f;
            ZEraseElement e2 = bundle.eraseMap.GetElement(m.coTo, ZElementLayer.OBJECT);
            if (e2 != null && e2.name == ZElementName.SQUARE_ERASE) score += 0.02f;

            if(m.type == ZBotAI.AIMoveType.SWAP) bundle.eraseMap.SwapElement(m.coFrom, m.coTo);
            
            if(score > highScore)
            {
                highScore = score;
                filtered.Clear();
            }
            // An exact float comparison could drop moves whose scores differ only by rounding in
            // the 1/need sums.
            if(System.Math.Abs(highScore - score) < 0.000001f)
            {
            filtered.Add(m);
            }
        }
        
        return filtered;
    }


    float CellTargetScore(ZEraseFlow bundle, List<ZEraseElement> collections, string msg, ZCoordinate c)
    {
        float score = 0;
            
        foreach (var t in bundle.runtime.goal.targets)
        {
            if (t.isFinished()) continue;
            
                // Each hit is weighted by 1/need, so with need 4 a hit adds 0.25 and with need 1
                // it adds 1. Targets needing fewer items dominate.
                float one = 1.0f / t.need;
                ZElementLayer layer = ZTargetHelper.GetTargetLayer(t.target);
                ZEraseElement e = bundle.eraseMap.GetElementOrEmpty(c, layer);
                // For a create_jam message, only a JAM target scores, and only where the jam
                // target layer holds an EMPTY-group element. Every other target adds nothing for
                // this message.
                if (msg == "create_jam")
                {
                    if (t.target == ZLvTarget.JAM && e != null && e.group == ZElementGroup.EMPTY)
                    {
                        score += one;
                    }
                }
                else if (t.target == ZLvTarget.COLLECTION)
                {
                    // Each collection in the same column with a larger y than the erased cell adds
                    // one. Erasing (2,1) with collections at (2,3) and (2,5) adds 2 × one.
                    foreach (var col in collections)
                    {
                        ZCoordinate cord = col.coordinate;
                        if (cord.x == c.x)
                        {
                            if (col.coordinate.y > c.y)
                                score += one;
                        }
                    }
                    // Hitting a COLLECTION_GEN element counts four times a single collection step.
                    if (e != null && e.group == ZElementGroup.COLLECTION_GEN)
                    {
                        score += 4.0f*one;
                    }
                }   
                else if (t.target ==ZLvTarget.JAM)
                {
                    // For a JAM target under any other message, only a JAM_BAG on the object layer
                    // scores, at five times the unit.
                    ZEraseElement e3 = bundle.eraseMap.GetElementOrEmpty(c, ZElementLayer.OBJECT);
                    if (e3 != null && e3.group == ZElementGroup.JAM_BAG)
                    {
                        score+= 5f*one;
                    }
                }
                else if (e != null)
                {
                    // This is the general case: the element's own target matches, or one of three
                    // group-to-target pairings applies.
                    if (ZTargetHelper.GetTarget(e.name) == t.target)
                    {
                        score += one;
                    }
                    else if (e.group == ZElementGroup.BREAD_MACHINE && t.target == ZLvTarget.BREAD)
                    {
                        score += one;
                    }
                    else if (e.group == ZElementGroup.DISH && t.target == ZLvTarget.PLANT)
                    {
                        score += one;
                    }
                    else if (e.group == ZElementGroup.RAINBOW_CAKE && t.target == ZLvTarget.TOWEL)
                    {
                        score += one;
                    }
                }
                    
                

            
        }
        return score;
    }

 }   
}
