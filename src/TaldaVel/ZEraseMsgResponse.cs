/*
 * Collects the outcome of one erase step through chained calls that each return the same instance:
 * animations, matched patterns, elements to erase, modify and generate requests, portal block
 * cells, collect targets, score and swap type. Erase, Gen and Modify each skip repeated entries,
 * while the other lists take every call. GetUnstableCoodinats reads the generate and modify
 * requests to find the coordinates they will change. Reuse puts every field back to its
 * constructor value, so one instance can be reused.
 */
using System.Collections.Generic;
using System;

namespace TaldaVel
{
    public class ZEraseMsgResponse : IEraseReusableItem
    {
        private List<IEraseAnim> _anims; // 애니메이션
        private List<ZEraseMsg> _patterns; // 매칭 패턴
        /// <summary>
        /// A set, so erasing the same element twice keeps one entry.
        /// </summary>
        private HashSet<ZEraseElement> _erases; // 지울 오브젝트
        private List<ModifyData> _modifes; // 변환 요구 오브젝트
        private List<GenData> _gens; // 생성 요구 오브젝트
        private List<BlockCellData> _blockCells; // 포탈 블락 셀 정보
        private List<ZElementName> _collectTarget; // 수집 대상이 된 오브젝트
        /// <summary>
        /// Constructor and Reuse set both scores to zero and only AddScore writes them, adding the
        /// same amount to each, so the two stay equal.
        /// </summary>
        private int _score; // 획득 점수
        private int _levelScore; // 기록할 레벨 점수
        /// <summary>
        /// Counts GenSpecial calls since construction or the last Reuse.
        /// </summary>
        private int _genSpecial; // 생성할 특수 블럭 개수
        private SwapType _swapType; // 스왑 타입
        private bool _isSpecialSwap; // 특수 블럭 스왑용
        public ZEraseMsgResponse()
        {
            _anims = new List<IEraseAnim>();
            _patterns = new List<ZEraseMsg>();
            _erases = new HashSet<ZEraseElement>();
            _modifes = new List<ModifyData>();
            _gens = new List<GenData>();
            _collectTarget = new List<ZElementName>();
            _blockCells = new List<BlockCellData>();
            _score = _levelScore = _genSpecial = 0;
            _isSpecialSwap = false;
            // INVAILD is both the start value and the value SwapBack sets, so a response with no
            // swap call reads the same as a swap back.
            _swapType = SwapType.INVAILD;
        }
        /// <summary>
        /// Must match the constructor field for field; a field reset in only one place would carry
        /// stale data into the next use.
        /// </summary>
        public void Reuse()
        {
            _anims.Clear();
            _patterns.Clear();
            _erases.Clear();
            _modifes.Clear();
            _gens.Clear();
            _collectTarget.Clear();
            _blockCells.Clear();
            _score = _levelScore = _genSpecial = 0;
            _isSpecialSwap = false;
            _swapType = SwapType.INVAILD;
        }

        public ZEraseMsgResponse Animate(IEraseAnim anim)
        {
            // Null is ignored, so callers can chain an optional animation without checking it.
            if (anim != null)
            {
                _anims.Add(anim);
            }
            return this;
        }
        public ZEraseMsgResponse Animate(IEraseAnim[] anims)
        {
            if (anims == null || anims.Length == 0)
            {
                return this;
            }
            foreach (IEraseAnim anim in anims)
            {
                // Each entry goes through the single-item overload, so null entries inside the
                // array are skipped too.
                Animate(anim);
            }
            return this;
        }

        public ZEraseMsgResponse Erase(ZEraseElement e)
        {
            _erases.Add(e);
            return this;
        }

        public ZEraseMsgResponse Gen(ZCoordinate co, ZElementName name, float delay = 0f, GenElement onGenerate = null, Action<ZEraseElement> callback = null)
        {
            // A request counts as repeated when both coordinate and name match, and the first one
            // wins. Gen(c, A, 0.1) then Gen(c, A, 0.5) keeps delay 0.1, while Gen(c, B) is still
            // added.
            foreach (GenData gen in _gens)
            {
                if (gen.co == co && gen.name == name)
                {
                    return this;
                }
            }

            GenData data = new GenData();
            data.co = co;
            data.name = name;
            data.animDelay = delay;
            data.onGenerate = onGenerate;
            data.callback = callback;
            _gens.Add(data);
            return this;
        }

        public ZEraseMsgResponse Modify(ZEraseElement e, ZElementName n, float delay = 0f, ModifyElement onModify = null, Action<ZEraseElement> callback = null)
        {
            // As with Gen, the first request for an element and target name is kept, and later
            // delays and callbacks are dropped.
            if (ContainModifyData(e, n) == false)
            {
                ModifyData data = new ModifyData();
                data.element = e;
                data.toName = n;
                data.animDelay = delay;
                data.onModify = onModify;
                data.callback = callback;
                _modifes.Add(data);
            }
            return this;
        }
        private bool ContainModifyData(ZEraseElement e, ZElementName n)
        {
            for (int i = 0; i < _modifes.Count; i++)
            {
                ModifyData data = _modifes[i];
                // Matches the exact element instance rather than an equal-looking one.
                if (ReferenceEquals(data.element, e) && n == data.toName)
                {
                    return true;
                }
            }
            return false;
        }

        public ZEraseMsgResponse Pattern(ZEraseMsg pattern)
        {
            if (pattern == null)
            {
                return this;
            }
            _patterns.Add(pattern);
            return this;
        }
        public ZEraseMsgResponse Pattern(ZEraseMsg[] patterns)
        {
            if (patterns == null || patterns.Length == 0)
            {
                return this;
            }
            foreach (ZEraseMsg pattern in patterns)
            {
                // Unlike the single-item overload, null entries in the array are added as they
                // are.
                _patterns.Add(pattern);
            }
            return this;
        }

        public ZEraseMsgResponse SwapBack()
        {
            _swapType = SwapType.INVAILD;
            return this;
        }
        public ZEraseMsgResponse SwapReversible()
        {
            _swapType = SwapType.REVERSIBLE;
            return this;
        }
        public ZEraseMsgResponse SwapIrreversible()
        {
            _swapType = SwapType.IRREVERSIBLE;
            return this;
        }

        public ZEraseMsgResponse AddScore(string m3ScoreKey)
        {
            if (m3ScoreKey == null)
            {
                return this;
            }
            // A null key or a key missing from the score table leaves both scores unchanged; an
            // entry with Score 50 raises each by 50.
            ZTableM3Score.Entry score = ZTableManager.Instance.GetM3ScoreByID(m3ScoreKey);
            if (score == null)
            {
                return this;
            }
            _score += score.Score;
            _levelScore += score.Score;
            return this;
        }
        public ZEraseMsgResponse GenSpecial()
        {
            _genSpecial++;
            return this;
        }

        public ZEraseMsgResponse BlockCell(ZCoordinate co, int segCount)
        {
            // Not checked for repeats; each call adds its own entry.
            _blockCells.Add(new BlockCellData() { co = co, segCount = segCount });
            return this;
        }
        public ZEraseMsgResponse Target(ZElementName target)
        {
            _collectTarget.Add(target);
            return this;
        }
        public ZEraseMsgResponse SpecialSwap()
        {
            _isSpecialSwap = true;
            return this;
        }

        // 불안정 요소(블럭이 채워지지 않은 공간 혹은 변환중인 셸)에 올라간 좌표 모두 반환
        public List<ZCoordinate> GetUnstableCoodinats()
        {
            // Generate coordinates come first, then the current coordinates of modified elements,
            // each added once. A generate at (1,2) and a modify of an element at (1,2) give a
            // single entry, and modify requests with no element are skipped.
            List<ZCoordinate> unstables = new List<ZCoordinate>();
            foreach (GenData genData in _gens)
            {
                if (!unstables.Contains(genData.co))
                {
                    unstables.Add(genData.co);
                }
            }
            foreach (ModifyData modData in _modifes)
            {
                if (modData.element == null)
                {
                    continue;
                }
                if (!unstables.Contains(modData.element.coordinate))
                {
                    unstables.Add(modData.element.coordinate);
                }
            }
            return unstables;
        }

        /// <summary>
        /// These return the live collections, so changes made by callers change this response, and
        /// Reuse clears what they see.
        /// </summary>
        public List<IEraseAnim> anims { get { return _anims; } }
        public List<ZEraseMsg> patterns { get { return _patterns; } }
        public HashSet<ZEraseElement> erases { get { return _erases; } }
        public List<ModifyData> modifes { get { return _modifes; } }
        public List<GenData> gens { get { return _gens; } }
        public List<BlockCellData> blockCells { get { return _blockCells; } }
        public SwapType swapType { get { return _swapType; } }
        public List<ZElementName> targets { get { return _collectTarget; } }
        public int score { get { return _score; } }
        public int levelScore { get { return _levelScore; } }
        public int genSpecial { get { return _genSpecial; } }
        public bool isSpecialSwap { get { return _isSpecialSwap; } }

        // Data
        public delegate IEraseAnim[] GenElement(ZEraseElement e, float delay);
        public struct GenData
        {
            public ZCoordinate co;
            public ZElementName name;
            public float animDelay;
            public GenElement onGenerate;
            public Action<ZEraseElement> callback;
        }

        /// <summary>
        /// Receives the element before and after the change, plus the delay, and returns the
        /// animations to play.
        /// </summary>
        public delegate IEraseAnim[] ModifyElement(ZEraseElement oldElement, ZEraseElement newElement, float delay);
        public struct ModifyData
        {
            public ZEraseElement element;
            public ZElementName toName;
            public float animDelay;
            public ModifyElement onModify;
            public Action<ZEraseElement> callback;
        }
        public struct BlockCellData
        {
            public ZCoordinate co;
            public int segCount;
        }
        public enum SwapType
        {
            INVAILD,
            REVERSIBLE,
            IRREVERSIBLE,
        }
    }
}
