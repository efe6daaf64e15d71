/*
 * Reports the state or outcome of an operation, or an unsolicited notice, across the data
 * contract. The constructor taking an UnsolicitedResponseType leaves TaskAction null, while the
 * action constructors leave UnsolicitedResponseType null and record success, message, progress,
 * completion time and task id. The richer one also attaches sub-results in Details, which are
 * RequestResults themselves and can nest.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ralsano.Clarinet.DataAccess;

namespace Ralsano.ClarinetService.ExternalComms
{
    [DataContract]
    public class RequestResult
    {
        /// <summary>
        /// -1 marks TargetId, Progress and TaskID as not set, and Details starts empty; being
        /// private, it runs only through the public constructors. DataContractSerializer does not
        /// call constructors, so a deserialized instance gets these values only from the data.
        /// </summary>
        RequestResult()
        {
            TargetId = -1;
            Progress = -1;
            TaskID = -1;
            Details = new List<RequestResult>();
        }

        public RequestResult(UnsolicitedResponseType type)
            : this()
        {
            this.UnsolicitedResponseType = type;
        }

        /// <summary>
        /// create result with simple level of detail
        /// </summary>
        /// <param name="action"></param>
        /// <param name="succeeded"></param>
        /// <param name="message"></param>
        /// <param name="progress"></param>
        /// <param name="completionDT"></param>
        /// <param name="taskID"></param>
        public RequestResult(Actions action, bool? succeeded, string message, int progress, DateTime? completionDT, long taskID)
            : this()
        {
            TaskAction = action;
            Succeeded = succeeded;
            Message = message;
            Progress = progress;
            CompletionDT = completionDT;
            TaskID = taskID;
        }

        /// <summary>
        /// create result with richer details available
        /// </summary>
        /// <param name="action"></param>
        /// <param name="succeeded"></param>
        /// <param name="message"></param>
        /// <param name="progress"></param>
        /// <param name="completionDT"></param>
        /// <param name="taskID"></param>
        /// <param name="details"></param>
        public RequestResult(Actions action, bool? succeeded, string message, int progress, DateTime? completionDT, long taskID, List<RequestResult> details)
            : this(action, succeeded, message, progress, completionDT, taskID)
        {
            // Replaces the empty list set by the private constructor with the caller's list, which
            // may be null.
            Details = details;
        }

        [DataMember]
        public UnsolicitedResponseType? UnsolicitedResponseType { get; set; }

        [DataMember]
        public Actions? TaskAction { get; set; }

        [DataMember]
        public int TargetId { get; set; }

        [DataMember]
        public bool? Succeeded { get; set; }

        [DataMember]
        public int Progress { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public DateTime? CompletionDT { get; set; }

        [DataMember]
        public long TaskID { get; set; }

        [DataMember]
        public List<RequestResult> Details { get; set; }

        /// <summary>
        /// only returned for Action == Actions.LoadJob
        /// </summary>
        [DataMember]
        public VariableData VariableData { get; set; }

        /// <summary>
        /// With TaskID 12, Progress 50, Message 'Loading' and null Succeeded and CompletionDT it
        /// gives '[12] 50 Loading' followed by two spaces.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[{0}] {1} {2} {3} {4}", TaskID, Progress, Message, Succeeded, CompletionDT);
        }
    }
}
