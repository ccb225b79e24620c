/*
 * Holds one element's pending drop path as a first-in-first-out queue of moves. Each move has a
 * source, a target, and flags for generated, transfer and air drops. Drop code reads the head
 * through currentMove and removes it with finishCurrentMove once it is handled.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace TaldaVel
{
	public class ZDropInfo
	{
		public class Move
		{
			public bool isGen;
			public bool isTans;
			public bool isAir;
			public ZCoordinate from;
			public ZCoordinate to;
			//已被邻格判定过，无需再次判定
			public bool triggered;

            /// <summary>
            /// True when source and target share the same x, so the move stays within one column.
            /// </summary>
            public bool isLineDrop
            {
                get
                {
                    return from.x == to.x;
                }
            }
		}
		
		private Queue<Move> _moves;
		
		public ZDropInfo()
		{
			_moves = new Queue<Move>();
		}

		public Queue<Move> moves
		{
			get
			{
				return _moves;
			}
		}

		public bool hasMove
		{
			get
			{
				return _moves.Count > 0;
			}
		}

		public bool isGen
		{
			get
			{
				return _moves.Count > 0 && _moves.Peek().isGen;
			}
		}

		public Move currentMove
		{
			get
			{
				// Queue.Peek throws InvalidOperationException on an empty queue, and so does
				// Dequeue in finishCurrentMove, so check hasMove first.
				return _moves.Peek();
			}
		}

		public void finishCurrentMove()
		{
			_moves.Dequeue();
		}

		public float fallingSpeed = 0;

		
		public void AddDrop(ZCoordinate from, ZCoordinate to, bool isGen, bool isTrans, bool isAir)
		{
			Move move = new Move();
			move.to = to;
			move.from = from;
			move.isTans = isTrans;
			move.isGen = isGen;
			move.isAir = isAir;
			_moves.Enqueue(move);
		}

		public void Clear()
		{
			_moves.Clear();
		}
        
		
	}
}
