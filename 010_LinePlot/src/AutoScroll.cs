/*
 * Keeps a smoothed measure of horizontal drag movement and the time of the last drag step, then
 * decides whether a drag should start an automatic scroll and how far each scroll step moves.
 * OnDragGraph feeds the average, DoStartScroll tests it, and SetXScale turns it into the value
 * that ScrollIncrement returns.
 */
using System;

namespace LinePlot
{
    public class AutoScroll
    {
        protected Int16   m_direction;
        protected Int16   m_iMoveAve;
        /// <summary>
        /// Holds DateTime's default value until the first OnDragGraph call, so DoStartScroll
        /// returns false before any drag.
        /// </summary>
        protected DateTime  m_moveTime;
        protected Single m_ScrollLimit_minDiffTime_sec;
        protected Int32 m_ScrollLimit_minDragDistance;

        public AutoScroll()
        {
            m_direction = 0;
            m_ScrollLimit_minDiffTime_sec = 0.2f;
            m_ScrollLimit_minDragDistance = 8;
        }

        public void SetXScale(Double xScale)
        {
            // For example, an average of 25 with an xScale of 2.5 gives a step of 10.
            m_direction = (Int16)Math.Round((double)m_iMoveAve / xScale);
        }
        public Int16 ScrollIncrement()
        {
            return m_direction;
        }

        public void OnDragGraph(Int32 distanceDragged_X)
        {
            DateTime thisTime = DateTime.Now;
            m_moveTime  = thisTime;
            // Weights the old average 3 to 1 against the new step and truncates the result; an old
            // average of 20 and a step of 40 give (60+40)/4 = 25.
            m_iMoveAve  = (Int16)((m_iMoveAve*3+distanceDragged_X)/4);
        }
        public Boolean DoStartScroll(Int32 draggedDistance_X)
        {
            DateTime thisTime = DateTime.Now;
            TimeSpan dT_sec = thisTime.Subtract(m_moveTime);
            // Both conditions must hold: the last drag step was under 0.2 s ago, and both the
            // average and this distance exceed 8 in magnitude.
            if (IsMovementLargeEnoughToScroll(draggedDistance_X) == true && dT_sec.TotalSeconds < m_ScrollLimit_minDiffTime_sec)
            {
                return true;
            }
            return false;
        }
        protected Boolean IsMovementLargeEnoughToScroll(Int32 draggedDistance_X)
        {
            if (Math.Abs(m_iMoveAve) > m_ScrollLimit_minDragDistance && Math.Abs(draggedDistance_X) > m_ScrollLimit_minDragDistance)
            {
                return true;
            }
            return false;
        }
    }
}
