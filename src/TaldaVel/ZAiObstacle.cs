/*
 * Ranks candidate moves by how many obstacle layers their erases hit. For a swap, the pair is
 * swapped on the live map before scoring and swapped back afterwards, so lookups see the board as
 * it would be after the move. When a pattern's message notifies neighbours, the cells around each
 * erased cell are scored as well. The highest-scoring ties are kept, and only a single winner ends
 * the decision chain.
 */
using System.Collections.Generic;

namespace TaldaVel
{
public class ZAiObstacle : ZAiDecision
{
    public ZAiObstacle()
    {
    }

    //미니게임 제외한 모든 장애물
    static bool IsObstacle(ZElementGroup gp)
    {
        switch(gp)
        {
            case ZElementGroup.CIRRUS:
            case ZElementGroup.JELLY:
            case ZElementGroup.ICE:
            case ZElementGroup.WOOD:   
            case ZElementGroup.TIRE:
            case ZElementGroup.STONE: 
                return true;

        }
        return false;
    }
    
    /// <summary>
    /// Yields 0 to 4: one point for a TIRE, STONE or DIAMOND object, plus one each for an element
    /// on the WOOD, CIRRUS and ICE layers.
    /// </summary>
    int GetScore(ZEraseMap map, ZCoordinate co)
    {
        int score = 0;
        ZEraseElement o = map.GetElementOrEmpty(co, ZElementLayer.OBJECT);
        if (o != null)
        {
            if (o.group == ZElementGroup.TIRE || o.group == ZElementGroup.STONE || o.group == ZElementGroup.DIAMOND)
            {
                score++;
            }
        }
        o = map.GetElement(co, ZElementLayer.WOOD);
        if (o != null)
        {
            score++;
        }
        o = map.GetElement(co, ZElementLayer.CIRRUS);
        if (o != null)
        {
            score++;
        }
        o = map.GetElement(co, ZElementLayer.ICE);
        if (o != null)
        {
            score++;
        }
        return score;
    }
    
    public override bool MakeDecision(ZAiDecisionFlow flow, ZEraseFlow bundle)
    {
        List<ZBotAI.AIMove> filtered = new List<ZBotAI.AIMove>();
        // The threshold starts at 1, so moves scoring 0 are never kept and moves scoring 1 are
        // kept only if nothing beats them. If every move scores 0, flow.moves stays untouched and
        // the method returns false.
        int highScore = 1;
        foreach( var m in flow.moves)
        {
            
            int score = 0;
           
            // This must be paired with the identical swap below. A second SwapElement on the same
            // coordinates restores the map for the next move and for the later stages.
            if(m.type == ZBotAI.AIMoveType.SWAP) bundle.eraseMap.SwapElement(m.coFrom, m.coTo);
            
            foreach (ZEraseMsg msg in m.msgRsp.patterns)
            {
                // Neighbour cells are counted once per adjacent erased cell, so an obstacle next
                // to two erased cells scores twice.
                bool nm = ZMsgUtil.ShouldNotifyNeighbor(msg.msg);
                foreach (ZCoordinate c in msg.elements)
                {
                    score += GetScore(bundle.eraseMap, c);
                    if (nm)
                    {
                        foreach (ZDirection d in ZEraseDefine.ALL_DIRS)
                        {
                            ZCoordinate cc = c + d;
                            if (bundle.eraseMap.IsInside(cc))
                            {
                                score += GetScore(bundle.eraseMap, cc);
                            }
                        }
                    }
                }
            }
            if(m.type == ZBotAI.AIMoveType.SWAP) bundle.eraseMap.SwapElement(m.coFrom, m.coTo);
            
            if(score > highScore)
            {
                highScore = score;
                filtered.Clear();
            }
            if(highScore == score)
            {
            filtered.Add(m);
            }
        }
        
        
        if (filtered.Count <= 0) return false;
        if (filtered.Count == 1)
        {
            flow.finalMove = filtered[0];
            return true;
        }
        // Several tied moves narrow the candidate set for the next stage instead of deciding.
        flow.moves = filtered;
        return false;
    }



}
}
