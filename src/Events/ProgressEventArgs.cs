/*
 * Carries a progress percentage clamped to 0–100 and the name of the current operation for
 * progress events. Every constructor chains back to the default one, so CurrentOperation starts as
 * an empty string and every percentage passes through the clamping setter.
 */
using System;

namespace caltatra.MPC.Events
{
    /// <summary>
    /// Holds progress percentage and info
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Percentage storage
        /// </summary>
        private int m_percentage;
        
        #region Properties
        
        /// <summary>
        /// Percentage from 0 - 100
        /// </summary>
        public int TotalPercentage
        {
            get { return m_percentage; }
            set
            {
                // Out-of-range input is clamped, not rejected: 125 stores 100 and -5 stores 0.
                if (value > 100)
                    this.m_percentage = 100;
                else if (value < 0)
                    this.m_percentage = 0;
                else
                    this.m_percentage = value;
            }
        }

        /// <summary>
        /// Current operation
        /// </summary>
        public string CurrentOperation;

        #endregion Properties
        
        /// <summary>
        /// Default constructor
        /// </summary>
        public ProgressEventArgs()
        {
            // Assigning through the property rather than the field keeps even the starting value
            // inside the clamp.
            this.TotalPercentage = 0;
            this.CurrentOperation = "";
        }

        /// <summary>
        /// percentage || CurrentOperation
        /// </summary>
        /// <param name="_percentage">new percentage</param>
        public ProgressEventArgs(int _percentage)
            : this()
        {
            this.TotalPercentage = _percentage;
        }

        /// <summary>
        /// set percentage from two integer
        /// </summary>
        /// <param name="_current">current number</param>
        /// <param name="_total">total numbers</param>
        public ProgressEventArgs(int _current, int _total)
            : this()
        {
            // Integer math truncates before clamping: 1 of 3 gives 33, and 5 of 4 gives 125,
            // stored as 100. A total of zero throws DivideByZeroException.
            this.TotalPercentage = _current * 100 / _total;
        }
        
        /// <summary>
        /// percentage || currentOperation name
        /// </summary>
        /// <param name="_currentName">current Operation name</param>
        /// <param name="_percentage">new percentage</param>
        public ProgressEventArgs(string _currentName, int _percentage)
            : this(_percentage)
        {
            // Chains through the percentage constructor, so the name is assigned after the clamped
            // value is stored.
            this.CurrentOperation = _currentName;
        }

        /// <summary>
        /// set percentage from two integer
        /// </summary>
        /// <param name="_currentName">Operation name</param>
        /// <param name="_current">current number</param>
        /// <param name="_total">total numbers</param>
        public ProgressEventArgs(string _currentName, int _current, int _total)
            : this(_current, _total)
        {
            this.CurrentOperation = _currentName;
        }

        #region to String

        /// <summary>
        /// Converts class instance into on string
        /// </summary>
        /// <returns>One string containing all needed EventArgs</returns>
        public override string ToString()
        {
            string answer = "";

            // Produces two lines: the operation name, then the clamped percentage.
            answer += "Current Operation: " + CurrentOperation + "\n";

            answer += string.Format("Total Percentage: {0}", TotalPercentage);

            return answer;
        }
        #endregion to String
    }
}
