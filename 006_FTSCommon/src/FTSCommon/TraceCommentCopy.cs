using System;

using DortaTo;

namespace FTSCommon
{
	/**
	 * Keeps a copy of the comment and name of a trace and allows access to the information.
	 * This class was created because some functions in TPP appear to clear away the name and comment.
	 */
	public class TraceCommentCopy : IDisposable
	{
		/// <summary>
		/// Only values that were non-empty when the copy was made are kept; the flags below record
		/// which ones.
		/// </summary>
		private String oldComment;
        private bool copiedComment;
        private String oldName;
        private bool copiedName;

		public TraceCommentCopy ( TraceData trace )
		{
            copiedName = false;
            copiedComment = false;
            // An empty name or comment is not copied, so SetComment later leaves that field on the
            // new trace as it is.
            if (trace.GetName().Length > 0)
            {
                oldName = trace.GetName();
                copiedName = true;
            }
			if( trace.GetComment().Length > 0 ){
				oldComment = trace.GetComment() ;
                copiedComment = true;
			}
		}

        protected virtual void Dispose(bool disposing)
		{
		}

        public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/**
		 * Restores the comment object if it was changed during the use of an operation.
		 */
		public void SetComment( FTSCommon.TraceData newTrace )
		{
			if( copiedComment ) {
				newTrace.SetComment( oldComment );
			}
            if (copiedName)
            {
                newTrace.SetName(oldName);
            }
		}
	}
}
