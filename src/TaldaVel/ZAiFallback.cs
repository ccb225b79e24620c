/*
 * Picks the final move once the earlier stages have left more than one candidate. Each move gets a
 * cost: the sum, over every cell its erase patterns touch, of that cell's y value plus a
 * per-element cost looked up by name on the object layer. FilterMoves keeps only the moves tied
 * for the lowest cost. MakeDecision then commits that single move, or the first of the tied ones.
 */
using System.Collections.Generic;

namespace TaldaVel
{
public class ZAiFallback : ZAiDecision
{
    private static int[] elementCost;
    public ZAiFallback()
    {
        int count = 72;
        // The cost table is indexed by (int)ZElementName and is rebuilt by every constructor call;
        // any name not set below costs 0.
        elementCost = new int[count];
        for(int i = 0 ; i < count; i++)
        {
            elementCost[i] = 0;
        }
        
        elementCost[(int)ZElementName.SPECIAL_8] = 10;

        elementCost[(int)ZElementName.ELEMENT_1] = 5;
        elementCost[(int)ZElementName.ELEMENT_2] = 5;
        elementCost[(int)ZElementName.ELEMENT_3] = 4;
        
    }
    private bool FilterMoves(ZAiDecisionFlow flow, ZEraseFlow bundle)
    {
        List<ZBotAI.AIMove> filtered = new List<ZBotAI.AIMove>();
        int cost = 10000000;
        foreach (var r in flow.moves)
        {
            int c = 0;
            foreach (ZEraseMsg m in r.msgRsp.patterns)
            {
                foreach(ZCoordinate co in m.elements)
                {
                    // Cells with lower y values add less, so among equal element costs the move
                    // erasing at lower rows wins.
                    c += co.y;

                    ZEraseElement e = bundle.eraseMap.GetElementOrEmpty(co, ZElementLayer.OBJECT);
                    if(e != null)
                    {
                        c += elementCost[(int)e.name];
                    }
                    
                }
            }
            
            // Tie tracking: for costs 7, 3, 3 the list is [a], then cleared to [b], then [b, c].
            if(c < cost)
            {
                cost = c;
                filtered.Clear();
            }
            if(cost == c)
            {
                filtered.Add(r);
            }
        }
        
        if(filtered.Count == 1)
        {
            flow.finalMove = filtered[0];
            return true;
        }
        flow.moves = filtered;
        return false;
    }
    
    public override bool MakeDecision(ZAiDecisionFlow flow, ZEraseFlow bundle)
    {
        if (flow.moves.Count <= 0) return false;
        if (flow.moves.Count == 1)
        {
            flow.finalMove = flow.moves[0];
            return true;
        }
        
        if(FilterMoves(flow, bundle))
        {
            return true;
        }
        
        // FilterMoves has already narrowed flow.moves to the lowest-cost ties, so this takes the
        // first of them. The list can't be empty because at least two moves reached here.
        flow.finalMove = flow.moves[0];
        return true;
    }
          
 }
}
