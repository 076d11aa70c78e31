/*
 * Translates workflow service requests between their in-memory request objects and the XML objects
 * used for serialization, in both directions, for both request data and response data. One shared
 * instance, reached through Instance, dispatches on the request type name. CreateRequest builds an
 * empty request for a name. The four Convert methods switch on RequestType, cast the request to
 * the matching class and call a static converter for that type. The same seven names appear in
 * every switch and in SupportedRequestTypes, so adding a type means updating each of them. The
 * XML-to-object converters fill an existing request in place and throw InvalidOperationException
 * when the XML object is not of the expected class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;

using ActiveRoles.Common.Services.Configuration;
using ActiveRoles.Common.Services.Configuration.Activities;
using ActiveRoles.Requests;
using ActiveRoles.XmlObjects;

namespace ActiveRoles.Common.Services
{
    // Workflow service request type provider class

    public class WorkflowRequestTypeProvider : IRequestTypeProvider
    {
        // Prevents a default instance of this class from being created

        private WorkflowRequestTypeProvider()
        { }


        // Gets a globally accessible instance of this class

        static public IRequestTypeProvider Instance
        {
            // Returns the single instance created by the static field initializer at the end of
            // the class; the private constructor keeps other code from making more.
            get { return _instance; }
        }


        // Maps the name of a request type to a call to the factory method provided by a particular request class

        public Request CreateRequest(string requestType)
        {
            // Each recognised name yields a fresh request object whose fields are left for the
            // converters below to fill. An unknown name, and null too, reaches the default branch
            // and throws InvalidOperationException, unlike the NotSupportedException thrown by the
            // conversion switches.
            switch (requestType)
            {
                case "OperationSearch":
                    return new OperationSearchRequest();

                case "WorkflowTaskSearch":
                    return new WorkflowTaskSearchRequest();

                case "ExecuteTaskAction":
                    return new ExecuteTaskActionRequest();

                case "ExecuteOperationAction":
                    return new ExecuteOperationActionRequest();

                case "ApplicationDataSearch":
                    return new ApplicationDataSearchRequest();

                case "SaveApplicationData":
                    return new SaveApplicationDataRequest();

                case "NotificationTemplatePreview":
                    return new NotificationTemplatePreviewRequest();

                // The comparison is exact and case-sensitive, so a name such as operationsearch in
                // lower case falls through to this throw even though OperationSearch is supported.
                default:
                    throw new InvalidOperationException();
            }
        }


        // Converts the specified request object to XML serializable object

        public object ConvertRequestToXmlObject(Request request)
        {
            // Each case assumes the request's RequestType matches its concrete class. A request
            // that reports OperationSearch but is of another class throws InvalidCastException
            // here rather than NotSupportedException. A null request throws NullReferenceException
            // at the switch itself.
            switch (request.RequestType)
            {
                case "OperationSearch":
                    return ConvertOperationSearchRequestToXmlObject((OperationSearchRequest)request);

                case "WorkflowTaskSearch":
                    return ConvertTaskSearchRequestToXmlObject((WorkflowTaskSearchRequest)request);

                case "ExecuteTaskAction":
                    return ConvertExecuteTaskActionRequestToXmlObject((ExecuteTaskActionRequest)request);

                case "ExecuteOperationAction":
                    return ConvertExecuteOperationActionRequestToXmlObject((ExecuteOperationActionRequest)request);

                case "ApplicationDataSearch":
                    return ConvertApplicationDataSearchRequestToXmlObject((ApplicationDataSearchRequest)request);

                case "SaveApplicationData":
                    return ConvertSaveApplicationDataRequestToXmlObject((SaveApplicationDataRequest)request);

                case "NotificationTemplatePreview":
                    return ConvertNotificationTemplatePreviewRequestToXmlObject((NotificationTemplatePreviewRequest)request);

                default:
                    throw new NotSupportedException();
            }
        }


        // Converts the response data within the specified request to XML serializable object

        public object ConvertResponseToXmlObject(Request request)
        {
            // Produces the XML form of the response held by the request, not of the request's own
            // fields. Five of the seven converters read request.Response, so it must already be
            // populated. The two action converters return an empty response object without reading
            // the request at all.
            switch (request.RequestType)
            {
                case "OperationSearch":
                    return ConvertOperationSearchResponseToXmlObject((OperationSearchRequest)request);

                case "WorkflowTaskSearch":
                    return ConvertTaskSearchResponseToXmlObject((WorkflowTaskSearchRequest)request);

                case "ExecuteTaskAction":
                    return ConvertExecuteTaskActionResponseToXmlObject((ExecuteTaskActionRequest)request);

                case "ExecuteOperationAction":
                    return ConvertExecuteOperationActionResponseToXmlObject((ExecuteOperationActionRequest)request);

                case "ApplicationDataSearch":
                    return ConvertApplicationDataSearchResponseToXmlObject((ApplicationDataSearchRequest)request);

                case "SaveApplicationData":
                    return ConvertSaveApplicationDataResponseToXmlObject((SaveApplicationDataRequest)request);

                case "NotificationTemplatePreview":
                    return ConvertNotificationTemplatePreviewResponseToXmlObject((NotificationTemplatePreviewRequest)request);

                default:
                    throw new NotSupportedException();
            }
        }


        // Converts XML serializable object to request data within the specified request

        public void ConvertXmlObjectToRequest(object xmlObject, Request destination)
        {
            // Fills destination in place from xmlObject. The request's RequestType, not the class
            // of the XML object, picks the converter. That converter then rejects an XML object of
            // the wrong class, or null, with InvalidOperationException.
            switch (destination.RequestType)
            {
                case "OperationSearch":
                    ConvertXmlObjectToOperationSearchRequest(xmlObject, (OperationSearchRequest)destination);
                    break;

                case "WorkflowTaskSearch":
                    ConvertXmlObjectToTaskSearchRequest(xmlObject, (WorkflowTaskSearchRequest)destination);
                    break;

                case "ExecuteTaskAction":
                    ConvertXmlObjectToExecuteTaskActionRequest(xmlObject, (ExecuteTaskActionRequest)destination);
                    break;

                case "ExecuteOperationAction":
                    ConvertXmlObjectToExecuteOperationActionRequest(xmlObject, (ExecuteOperationActionRequest)destination);
                    break;

                case "ApplicationDataSearch":
                    ConvertXmlObjectToApplicationDataSearchRequest(xmlObject, (ApplicationDataSearchRequest)destination);
                    break;

                case "SaveApplicationData":
                    ConvertXmlObjectToSaveApplicationDataRequest(xmlObject, (SaveApplicationDataRequest)destination);
                    break;

                case "NotificationTemplatePreview":
                    ConvertXmlObjectToNotificationTemplatePreviewRequest(xmlObject, (NotificationTemplatePreviewRequest)destination);
                    break;

                default:
                    throw new NotSupportedException();
            }
        }


        // Converts XML serializable object to response data within the specified request

        public void ConvertXmlObjectToResponse(object xmlObject, Request destination)
        {
            // Same dispatch as ConvertXmlObjectToRequest, but the data is written into
            // destination.Response. The operation and task search converters clear their
            // collections before filling them; the application data search converter adds to what
            // is already there.
            switch (destination.RequestType)
            {
                case "OperationSearch":
                    ConvertXmlObjectToOperationSearchResponse(xmlObject, (OperationSearchRequest)destination);
                    break;

                case "WorkflowTaskSearch":
                    ConvertXmlObjectToTaskSearchResponse(xmlObject, (WorkflowTaskSearchRequest)destination);
                    break;

                case "ExecuteTaskAction":
                    ConvertXmlObjectToExecuteTaskActionResponse(xmlObject, (ExecuteTaskActionRequest)destination);
                    break;

                case "ExecuteOperationAction":
                    ConvertXmlObjectToExecuteOperationActionResponse(xmlObject, (ExecuteOperationActionRequest)destination);
                    break;

                case "ApplicationDataSearch":
                    ConvertXmlObjectToApplicationDataSearchResponse(xmlObject, (ApplicationDataSearchRequest)destination);
                    break;

                case "SaveApplicationData":
                    ConvertXmlObjectToSaveApplicationDataResponse(xmlObject, (SaveApplicationDataRequest)destination);
                    break;

                case "NotificationTemplatePreview":
                    ConvertXmlObjectToNotificationTemplatePreviewResponse(xmlObject, (NotificationTemplatePreviewRequest)destination);
                    break;

                default:
                    throw new NotSupportedException();
            }
        }


        // Returns the names of the supported request types

        public IList<string> SupportedRequestTypes
        {
            get
            {
                // A new array is built on each call. Through IList its size is fixed, so Add or
                // Remove on the result throws NotSupportedException. The names must stay identical
                // to the case labels in the switches above, because those switches compare the
                // strings exactly.
                return new string[] {
                    "OperationSearch",
                    "WorkflowTaskSearch",
                    "ExecuteTaskAction",
                    "ExecuteOperationAction",
                    "ApplicationDataSearch",
                    "SaveApplicationData",
                    "NotificationTemplatePreview"
                };
            }
        }


        // Returns the types of objects that serve to identify the supported request types in XML serialization

        public IList<Type> SupportedXmlRequestTypes
        {
            get
            {
                // Includes the XML request class and the XML response class of each of the seven
                // request types. Alongside them are classes that sit inside those objects, such as
                // operation, task, notification, parameter and activity-definition classes. A new
                // array is built on each call.
                return new Type[] {
                    typeof(XmlOperationSearchRequest),
                    typeof(XmlOperationSearchResponse),
                    typeof(XmlTaskSearchRequest),
                    typeof(XmlTaskSearchResponse),
                    typeof(XmlOperation),
                    typeof(XmlApprovalTask),
                    typeof(XmlScheduledLinkTask),
                    typeof(XmlApplicationData),
                    typeof(XmlApplicationDataSearchRequest),
                    typeof(XmlApplicationDataSearchResponse),
                    typeof(XmlSaveApplicationDataRequest),
                    typeof(XmlSaveApplicationDataResponse),
                    typeof(XmlOperationFragment),
                    typeof(XmlExecuteTaskActionRequest),
                    typeof(XmlExecuteTaskActionResponse),
                    typeof(XmlExecuteOperationActionRequest),
                    typeof(XmlExecuteOperationActionResponse),
                    typeof(XmlMailConfiguration),
                    typeof(XmlMailMessage),
                    typeof(DeprovisionReports),
                    typeof(XmlTaskActionRecord),
                    typeof(XmlChangeHistoryLogFilter),
					typeof(NotificationConfiguration),
                    typeof(XmlNotificationTemplatePreviewRequest),
                    typeof(XmlNotificationTemplatePreviewResponse),
                    typeof(XmlWorkflowTask),
                    typeof(XmlNotificationTask),
                    typeof(XmlExecutionReport),
                    typeof(XmlOperationActionRecord),
                    typeof(XmlReportOperationFragment),
					typeof(XmlWorkflowParameterDefinition),
					typeof(XmlWorkflowParameterDefinitionCollection),
					typeof(XmlWorkflowParameterValue),
					typeof(XmlWorkflowParameterValueDefinition),
					typeof(XmlWorkflowRunParameterDefinition),
					typeof(XmlWorkflowRunParameterDefinitionCollection),
					typeof(XmlWorkflowRunParameterValue),
					typeof(XmlWorkflowRunParameterValueCollection),
					typeof(ChangeHistoryConfiguration),
                    typeof(XmlApprovalDefinition),
                    typeof(ActivityNotificationConfiguration),
                    typeof(XmlSearchActivityDefinition),
                    typeof(XmlCRUDCreateActivityDefinition),
                    typeof(XmlCRUDDeleteActivityDefinition),
                    typeof(XmlCRUDDeprovisionActivityDefinition),
                    typeof(XmlCRUDUndeprovisionActivityDefinition),
                    typeof(XmlCRUDMoveActivityDefinition),
                    typeof(XmlCRUDUpdateActivityDefinition),
                    typeof(XmlCRUDAddToGroupActivityDefinition),
                    typeof(XmlCRUDRemoveFromGroupActivityDefinition),
                    typeof(XmlCRUDSaveObjectPropertiesActivityDefinition),
                    typeof(XmlCRUDModifyRequestedChangesActivityDefinition),
                    typeof(AdvancedConditionOperationFilter),
                    typeof(XmlAccessRuleDefinitionContext),
				};
            }
        }


        // Converts the specified request object to XML serializable object

        static public object ConvertOperationSearchRequestToXmlObject(OperationSearchRequest request)
        {
            // A field-for-field copy. ConvertXmlObjectToOperationSearchRequest copies the same
            // five fields back, so a round trip through XML preserves Filter, PageSize, ViewName,
            // IncludeTasks and Cookie.
            return new XmlOperationSearchRequest()
            {
                Filter = request.Filter,
                PageSize = request.PageSize,
                ViewName = request.ViewName,
                IncludeTasks = request.IncludeTasks,
                Cookie = request.Cookie,
            };
        }


        // Converts the specified request object to XML serializable object

        static public object ConvertTaskSearchRequestToXmlObject(WorkflowTaskSearchRequest request)
        {
            // Mirrors the operation search conversion, with IncludeOperations in place of
            // IncludeTasks. ConvertXmlObjectToTaskSearchRequest reads the same five fields back.
            return new XmlTaskSearchRequest()
            {
                Filter = request.Filter,
                PageSize = request.PageSize,
                ViewName = request.ViewName,
                IncludeOperations = request.IncludeOperations,
                Cookie = request.Cookie,
            };
        }


        // Converts the specified request object to XML serializable object

        static public object ConvertExecuteTaskActionRequestToXmlObject(ExecuteTaskActionRequest request)
        {
            XmlExecuteTaskActionRequest xmlRequest = new XmlExecuteTaskActionRequest();
            xmlRequest.TaskID = request.TaskID;
            xmlRequest.Action = request.Action;

            // The name/value pairs become an array of XmlActionParameter, in the order the
            // collection enumerates them. For example, two entries named Reason and Level give a
            // two-element array with those names and values. With no entries the array is not
            // created, and the field keeps whatever the XML class gives it.
            if (request.Parameters.Count > 0)
            {
                xmlRequest.Parameters = new XmlActionParameter[request.Parameters.Count];
                // index advances once per entry, so after the loop it equals Count and every slot
                // of the array has been filled.
                int index = 0;
                foreach (KeyValuePair<string, string> e in request.Parameters)
                {
                    xmlRequest.Parameters[index] = new XmlActionParameter();
                    xmlRequest.Parameters[index].Name = e.Key;
                    xmlRequest.Parameters[index].Value = e.Value;
                    ++index;
                }
            }

            // Attributes are converted through the shared helper only when there is at least one.
            // An empty collection leaves xmlRequest.Attributes unassigned, and the reverse method
            // passes whatever arrives on to the same helper family.
            if (request.Attributes.Count > 0)
            {
                xmlRequest.Attributes =
                    RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(request.Attributes);
            }

            return xmlRequest;
        }


        // Converts the specified request object to XML serializable object

        static public object ConvertExecuteOperationActionRequestToXmlObject(ExecuteOperationActionRequest request)
        {
            // Same as the task action conversion, except that it carries OperationID instead of
            // TaskID and has no Attributes. Only the action and its parameters travel with the
            // request.
            XmlExecuteOperationActionRequest xmlRequest = new XmlExecuteOperationActionRequest();
            xmlRequest.OperationID = request.OperationID;
            xmlRequest.Action = request.Action;

            if (request.Parameters.Count > 0)
            {
                xmlRequest.Parameters = new XmlActionParameter[request.Parameters.Count];
                int index = 0;
                foreach (KeyValuePair<string, string> e in request.Parameters)
                {
                    xmlRequest.Parameters[index] = new XmlActionParameter();
                    xmlRequest.Parameters[index].Name = e.Key;
                    xmlRequest.Parameters[index].Value = e.Value;
                    ++index;
                }
            }

            return xmlRequest;
        }


        // Converts the specified request object to XML serializable object

        static public object ConvertApplicationDataSearchRequestToXmlObject(ApplicationDataSearchRequest request)
        {
            // Only Filter and PageSize are sent. This request type has no view name, no include
            // flag and no cookie, unlike the operation and task searches.
            return new XmlApplicationDataSearchRequest()
            {
                Filter = request.Filter,
                PageSize = request.PageSize,
            };
        }


        // Converts the specified request object to XML serializable object

        static public object ConvertSaveApplicationDataRequestToXmlObject(SaveApplicationDataRequest request)
        {
            // The application data object converts itself through ToXmlObject. A null
            // ApplicationData on the request throws NullReferenceException here, because no null
            // check is made.
            return new XmlSaveApplicationDataRequest()
            {
                ApplicationData = request.ApplicationData.ToXmlObject()
            };
        }


        // Converts the specified request object to XML serializable object

        static public object ConvertNotificationTemplatePreviewRequestToXmlObject(NotificationTemplatePreviewRequest request)
        {
            // The optional parts, ApprovalDefinition, Operation, Task and OperationTasks, are
            // converted only when set, so a null on the request becomes an absent value in the
            // XML. The remaining fields are copied as they are.
            XmlNotificationTemplatePreviewRequest xmlRequest = new XmlNotificationTemplatePreviewRequest();
            if (request.ApprovalDefinition != null)
            {
                xmlRequest.ApprovalDefinition = request.ApprovalDefinition.ToXmlObject();
            }
            xmlRequest.NotificationConfiguration = request.NotificationConfiguration;
            xmlRequest.Format = request.Format;
            xmlRequest.ApprovalByLinks = request.ApprovalByLinks;
            // Two flags are renamed on the way out: IsSingleTitle goes to SingleMessage and
            // IsMultiBody goes to MultiMessage.
            // ConvertXmlObjectToNotificationTemplatePreviewRequest maps them back in the same
            // pairing.
            xmlRequest.SingleMessage = request.IsSingleTitle;
            xmlRequest.MultiMessage = request.IsMultiBody;
            xmlRequest.TasksCount = request.TasksCount;

            if (request.Operation != null)
            {
                xmlRequest.Operation = request.Operation.ToXmlObject();
            }
            if (request.Task != null)
            {
                xmlRequest.Task = request.Task.ToXmlObject();
            }
            if (request.OperationTasks != null)
            {
                // Each task converts itself, and the results are gathered into an object array
                // because the XML field is typed object. An empty but non-null OperationTasks
                // collection gives an empty array, not a missing one.
                List<object> xmlObjectList = new List<object>();
                foreach (Task t in request.OperationTasks)
                {
                    xmlObjectList.Add(t.ToXmlObject());
                }
                xmlRequest.OperationTasks = xmlObjectList.ToArray();
            }
            xmlRequest.CurrentWorkflowTaskGuid = request.CurrentWorkflowTaskGuid;
            xmlRequest.ContextFlags = request.ContextFlags;
            xmlRequest.ReportAttached = request.ReportAttached;
            xmlRequest.WiUrl = request.WiUrl;

            return xmlRequest;
        }


        // Converts the specified request object to XML serializable object

        static public object ConvertOperationSearchResponseToXmlObject(OperationSearchRequest request)
        {
            // Empty collections do not become empty arrays. Operations and RelatedTasks stay
            // unassigned when there are no items, and the reverse method reads a null array as no
            // items, so the round trip still gives empty collections.
            XmlOperationSearchResponse xmlResponse = new XmlOperationSearchResponse();

            OperationCollection operations = request.Response.Operations;
            if (operations.Count > 0)
            {
                xmlResponse.Operations = new XmlOperation[operations.Count];
                for (int i = 0; i < xmlResponse.Operations.Length; i++)
                {
                    xmlResponse.Operations[i] = operations[i].ToXmlObject();
                }
            }

            TaskCollection relatedTasks = request.Response.RelatedTasks;
            if (relatedTasks.Count > 0)
            {
                // Related tasks go into an object array, since each task produces its XML form
                // through its own ToXmlObject and the XML field is typed object.
                xmlResponse.RelatedTasks = new object[relatedTasks.Count];
                for (int i = 0; i < xmlResponse.RelatedTasks.Length; i++)
                {
                    xmlResponse.RelatedTasks[i] = relatedTasks[i].ToXmlObject();
                }
            }

            // Cookie and LastPage are copied whether or not any operations or tasks were found, so
            // an empty page still carries its paging state.
            xmlResponse.Cookie = request.Response.Cookie;
            xmlResponse.LastPage = request.Response.LastPage;
            return xmlResponse;
        }


        // Converts the specified request object to XML serializable object

        static public object ConvertTaskSearchResponseToXmlObject(WorkflowTaskSearchRequest request)
        {
            // The same steps as the operation search response, with the roles reversed: tasks are
            // the main results and operations are the related items.
            XmlTaskSearchResponse xmlResponse = new XmlTaskSearchResponse();

            TaskCollection tasks = request.Response.Tasks;
            if (tasks.Count > 0)
            {
                xmlResponse.Tasks = new object[tasks.Count];
                for (int i = 0; i < xmlResponse.Tasks.Length; i++)
                {
                    xmlResponse.Tasks[i] = tasks[i].ToXmlObject();
                }
            }

            OperationCollection relatedOperations = request.Response.RelatedOperations;
            if (relatedOperations.Count > 0)
            {
                xmlResponse.RelatedOperations = new XmlOperation[relatedOperations.Count];
                for (int i = 0; i < xmlResponse.RelatedOperations.Length; i++)
                {
                    xmlResponse.RelatedOperations[i] = relatedOperations[i].ToXmlObject();
                }
            }

            xmlResponse.Cookie = request.Response.Cookie;
            xmlResponse.LastPage = request.Response.LastPage;
            return xmlResponse;
        }


        // Converts the specified request object to XML serializable object

        static public object ConvertExecuteTaskActionResponseToXmlObject(ExecuteTaskActionRequest request)
        {
            // The response carries no data, so the request is not read. An empty object is still
            // returned because the reverse method requires an object of this class and throws on
            // anything else, null included.
            return new XmlExecuteTaskActionResponse();
        }


        // Converts the specified request object to XML serializable object

        static public object ConvertExecuteOperationActionResponseToXmlObject(ExecuteOperationActionRequest request)
        {
            // No data to carry. As with the task action, the empty object exists to pass the class
            // check in ConvertXmlObjectToExecuteOperationActionResponse.
            return new XmlExecuteOperationActionResponse();
        }


        // Converts the specified request object to XML serializable object

        static public object ConvertApplicationDataSearchResponseToXmlObject(ApplicationDataSearchRequest request)
        {
            // Unlike the search responses above, the array is always created, so an empty
            // collection gives an empty array rather than an unassigned field. Each element
            // converts itself with ToXmlObject.
            XmlApplicationDataSearchResponse response = new XmlApplicationDataSearchResponse();
            response.ApplicationDataCollection = new XmlApplicationData[request.Response.ApplicationDataCollection.Count];
            for (int i = 0; i < request.Response.ApplicationDataCollection.Count; i++)
            {
                response.ApplicationDataCollection[i] = request.Response.ApplicationDataCollection[i].ToXmlObject();
            }
            return response;
        }


        // Converts the specified request object to XML serializable object

        static public object ConvertSaveApplicationDataResponseToXmlObject(SaveApplicationDataRequest request)
        {
            // The GUID is sent in its string form. ConvertXmlObjectToSaveApplicationDataResponse
            // parses it back with new Guid when the string is not empty.
            return new XmlSaveApplicationDataResponse()
            {
                Guid = request.Response.Guid.ToString()
            };
        }


        // Converts the specified request object to XML serializable object

        static public object ConvertNotificationTemplatePreviewResponseToXmlObject(NotificationTemplatePreviewRequest request)
        {
            // A one-to-one copy of four fields.
            // ConvertXmlObjectToNotificationTemplatePreviewResponse reads the same four fields
            // back into the response.
            return new XmlNotificationTemplatePreviewResponse()
            {
                HtmlText = request.Response.HtmlText,
                ReplyApproveIntro = request.Response.ReplyApproveIntro,
                ReplyRejectIntro = request.Response.ReplyRejectIntro,
                Trace = request.Response.Trace,
            };
        }


        // Converts the specified XML serializable object to request data within the specified request

        static public void ConvertXmlObjectToOperationSearchRequest(
            object source, OperationSearchRequest destination)
        {
            // The as-cast turns an XML object of the wrong class into null, so both a mismatched
            // object and a null source end in InvalidOperationException. Every XML-to-object
            // converter below begins with this same check.
            XmlOperationSearchRequest xmlRequest = source as XmlOperationSearchRequest;
            if (xmlRequest == null)
            {
                throw new InvalidOperationException();
            }

            // All five fields are overwritten, including with default values when the XML object
            // never had them set, so nothing from an earlier use of destination survives.
            destination.Filter = xmlRequest.Filter;
            destination.PageSize = xmlRequest.PageSize;
            destination.ViewName = xmlRequest.ViewName;
            destination.IncludeTasks = xmlRequest.IncludeTasks;
            destination.Cookie = xmlRequest.Cookie;
        }


        // Converts the specified XML serializable object to request data within the specified request

        static public void ConvertXmlObjectToTaskSearchRequest(
            object source, WorkflowTaskSearchRequest destination)
        {
            XmlTaskSearchRequest xmlRequest = source as XmlTaskSearchRequest;
            if (xmlRequest == null)
            {
                throw new InvalidOperationException();
            }

            // The same five-field copy as the operation search request, with IncludeOperations
            // instead of IncludeTasks.
            destination.Filter = xmlRequest.Filter;
            destination.PageSize = xmlRequest.PageSize;
            destination.ViewName = xmlRequest.ViewName;
            destination.IncludeOperations = xmlRequest.IncludeOperations;
            destination.Cookie = xmlRequest.Cookie;
        }


        // Converts the specified XML serializable object to request data within the specified request

        static public void ConvertXmlObjectToExecuteTaskActionRequest(
            object source, ExecuteTaskActionRequest destination)
        {
            XmlExecuteTaskActionRequest xmlRequest = source as XmlExecuteTaskActionRequest;
            if (xmlRequest == null)
            {
                throw new InvalidOperationException();
            }

            destination.TaskID = xmlRequest.TaskID;
            destination.Action = xmlRequest.Action;
            // A missing Parameters array adds nothing. Entries whose Name is null are skipped,
            // since a name is needed as the key. This method does not clear destination.Parameters
            // first, so parameters already on destination are not removed by it.
            if (xmlRequest.Parameters != null)
            {
                foreach (XmlActionParameter p in xmlRequest.Parameters)
                {
                    if (p.Name != null)
                    {
                        destination.Parameters[p.Name] = p.Value;
                    }
                }
            }

            // Runs whether or not the XML has any Attributes. The helper receives the array, null
            // included, and fills destination.Attributes; how it treats null is decided inside the
            // helper.
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(
                xmlRequest.Attributes, destination.Attributes);
        }


        // Converts the specified XML serializable object to request data within the specified request

        static public void ConvertXmlObjectToExecuteOperationActionRequest(
            object source, ExecuteOperationActionRequest destination)
        {
            XmlExecuteOperationActionRequest xmlRequest = source as XmlExecuteOperationActionRequest;
            if (xmlRequest == null)
            {
                throw new InvalidOperationException();
            }

            // Same as the task action reader, but it sets OperationID and has no attribute step.
            // Null parameter names are skipped in the same way.
            destination.OperationID = xmlRequest.OperationID;
            destination.Action = xmlRequest.Action;
            if (xmlRequest.Parameters != null)
            {
                foreach (XmlActionParameter p in xmlRequest.Parameters)
                {
                    if (p.Name != null)
                    {
                        destination.Parameters[p.Name] = p.Value;
                    }
                }
            }
        }


        // Converts the specified XML serializable object to request data within the specified request

        static public void ConvertXmlObjectToApplicationDataSearchRequest(
            object source, ApplicationDataSearchRequest destination)
        {
            XmlApplicationDataSearchRequest xmlRequest = source as XmlApplicationDataSearchRequest;
            if (xmlRequest == null)
            {
                throw new InvalidOperationException();
            }

            // Only the two fields the XML form carries are copied; the rest of destination is left
            // as it was.
            destination.Filter = xmlRequest.Filter;
            destination.PageSize = xmlRequest.PageSize;
        }


        // Converts the specified XML serializable object to request data within the specified request

        static public void ConvertXmlObjectToSaveApplicationDataRequest(
            object source, SaveApplicationDataRequest destination)
        {
            XmlSaveApplicationDataRequest xmlRequest = source as XmlSaveApplicationDataRequest;
            if (xmlRequest == null)
            {
                throw new InvalidOperationException();
            }

            // Replaces destination.ApplicationData with a new object built from the XML entry by
            // ApplicationData.FromXmlObject.
            destination.ApplicationData = ApplicationData.FromXmlObject(xmlRequest.ApplicationData);
        }


        // Converts the specified XML serializable object to request data within the specified request

        static public void ConvertXmlObjectToNotificationTemplatePreviewRequest(
            object source, NotificationTemplatePreviewRequest destination)
        {
            XmlNotificationTemplatePreviewRequest xmlRequest = source as XmlNotificationTemplatePreviewRequest;
            if (xmlRequest == null)
            {
                throw new InvalidOperationException();
            }

            // NotificationConfiguration is assigned directly, with no conversion step in either
            // direction.
            destination.NotificationConfiguration = xmlRequest.NotificationConfiguration;
            // The is-check both skips a null and ignores any other class held in
            // ApprovalDefinition. Only an XmlApprovalDefinition is converted; otherwise
            // destination.ApprovalDefinition is not assigned here.
            if (xmlRequest.ApprovalDefinition is XmlApprovalDefinition)
            {
                destination.ApprovalDefinition = ApprovalDefinition.FromXmlObject(xmlRequest.ApprovalDefinition as XmlApprovalDefinition);
            }
            // Operation and Task are reset before the optional parts are read. When the XML lacks
            // them, values from an earlier use of destination therefore do not remain.
            destination.Operation = null;
            destination.Task = null;
            destination.Format = xmlRequest.Format;
            destination.ApprovalByLinks = xmlRequest.ApprovalByLinks;
            destination.IsSingleTitle = xmlRequest.SingleMessage;
            destination.IsMultiBody = xmlRequest.MultiMessage;
            destination.TasksCount = xmlRequest.TasksCount;

            if (xmlRequest.Operation != null)
            {
                destination.Operation = Operation.FromXmlObject(xmlRequest.Operation);
            }
            if (xmlRequest.Task != null)
            {
                destination.Task = Task.FromXmlObject(xmlRequest.Task);
            }
            if (xmlRequest.OperationTasks != null)
            {
                // A new collection replaces any previous OperationTasks. Each element is passed to
                // Task.FromXmlObject as a plain object, matching the object-typed array on the XML
                // side.
                destination.OperationTasks = new TaskCollection();
                foreach (object o in xmlRequest.OperationTasks)
                {
                    destination.OperationTasks.Add(Task.FromXmlObject(o));
                }
            }
            destination.CurrentWorkflowTaskGuid = xmlRequest.CurrentWorkflowTaskGuid;
            destination.ContextFlags = xmlRequest.ContextFlags;
            destination.ReportAttached = xmlRequest.ReportAttached;
            destination.WiUrl = xmlRequest.WiUrl;
        }


        // Converts the specified XML serializable object to response data within the specified request

        static public void ConvertXmlObjectToOperationSearchResponse(
            object source, OperationSearchRequest destination)
        {
            XmlOperationSearchResponse xmlResponse = source as XmlOperationSearchResponse;
            if (xmlResponse == null)
            {
                throw new InvalidOperationException();
            }

            // Clearing before adding makes the results replace, rather than extend, what
            // destination already held. A null array leaves the collection empty.
            OperationCollection operations = destination.Response.Operations;
            operations.Clear();
            if (xmlResponse.Operations != null)
            {
                for (int i = 0; i < xmlResponse.Operations.Length; i++)
                {
                    operations.Add(Operation.FromXmlObject(xmlResponse.Operations[i]));
                }
            }

            TaskCollection relatedTasks = destination.Response.RelatedTasks;
            relatedTasks.Clear();
            if (xmlResponse.RelatedTasks != null)
            {
                for (int i = 0; i < xmlResponse.RelatedTasks.Length; i++)
                {
                    relatedTasks.Add(Task.FromXmlObject(xmlResponse.RelatedTasks[i]));
                }
            }

            destination.Response.Cookie = xmlResponse.Cookie;
            destination.Response.LastPage = xmlResponse.LastPage;

            // Runs last, after both collections are rebuilt and the paging fields are set, so it
            // works on the complete new result. Calling it before the loops would see old or
            // cleared collections.
            destination.Response.BuildOperationTaskLinks();
        }


        // Converts the specified XML serializable object to response data within the specified request

        static public void ConvertXmlObjectToTaskSearchResponse(
            object source, WorkflowTaskSearchRequest destination)
        {
            XmlTaskSearchResponse xmlResponse = source as XmlTaskSearchResponse;
            if (xmlResponse == null)
            {
                throw new InvalidOperationException();
            }

            // Clearing first means the new page replaces earlier results. A null Tasks array
            // leaves the collection empty.
            TaskCollection tasks = destination.Response.Tasks;
            tasks.Clear();
            if (xmlResponse.Tasks != null)
            {
                for (int i = 0; i < xmlResponse.Tasks.Length; i++)
                {
                    tasks.Add(Task.FromXmlObject(xmlResponse.Tasks[i]));
                }
            }

            OperationCollection relatedOperations = destination.Response.RelatedOperations;
            relatedOperations.Clear();
            if (xmlResponse.RelatedOperations != null)
            {
                for (int i = 0; i < xmlResponse.RelatedOperations.Length; i++)
                {
                    relatedOperations.Add(Operation.FromXmlObject(xmlResponse.RelatedOperations[i]));
                }
            }

            destination.Response.Cookie = xmlResponse.Cookie;
            destination.Response.LastPage = xmlResponse.LastPage;

            // Called only after tasks and related operations are both rebuilt, for the same reason
            // as in the operation search response.
            destination.Response.BuildOperationTaskLinks();
        }


        // Converts the specified XML serializable object to response data within the specified request

        static public void ConvertXmlObjectToExecuteTaskActionResponse(
            object source, ExecuteTaskActionRequest destination)
        {
            // Nothing is read from the response. The check only confirms that the XML object has
            // the expected class, and it throws otherwise.
            XmlExecuteTaskActionResponse xmlResponse = source as XmlExecuteTaskActionResponse;
            if (xmlResponse == null)
            {
                throw new InvalidOperationException();
            }
        }


        // Converts the specified XML serializable object to response data within the specified request

        static public void ConvertXmlObjectToExecuteOperationActionResponse(
            object source, ExecuteOperationActionRequest destination)
        {
            XmlExecuteOperationActionResponse xmlResponse = source as XmlExecuteOperationActionResponse;
            if (xmlResponse == null)
            {
                throw new InvalidOperationException();
            }
        }


        // Converts the specified XML serializable object to response data within the specified request

        static public void ConvertXmlObjectToApplicationDataSearchResponse(
            object source, ApplicationDataSearchRequest destination)
        {
            // Adds to the existing collection without clearing it. The foreach reads the XML array
            // directly, so that array must not be null, or NullReferenceException is thrown.
            XmlApplicationDataSearchResponse xmlResponse = source as XmlApplicationDataSearchResponse;
            if (xmlResponse == null)
            {
                throw new InvalidOperationException();
            }

            ApplicationDataCollection applicationDataCollection = destination.Response.ApplicationDataCollection;
            foreach (XmlApplicationData xmlApplicationData in xmlResponse.ApplicationDataCollection)
            {
                applicationDataCollection.Add(ApplicationData.FromXmlObject(xmlApplicationData));
            }
        }


        // Converts the specified XML serializable object to response data within the specified request

        static public void ConvertXmlObjectToSaveApplicationDataResponse(
            object source, SaveApplicationDataRequest destination)
        {
            XmlSaveApplicationDataResponse xmlResponse = source as XmlSaveApplicationDataResponse;
            if (xmlResponse == null)
            {
                throw new InvalidOperationException();
            }

            // A null or empty Guid string leaves destination.Response.Guid unchanged. A malformed
            // string makes new Guid throw FormatException.
            if (!string.IsNullOrEmpty(xmlResponse.Guid))
            {
                // Workflow service's SaveApplicationData procedure returned GUID of the added application data object
                destination.Response.Guid = new Guid(xmlResponse.Guid);
            }
        }


        // Converts the specified XML serializable object to response data within the specified request

        static public void ConvertXmlObjectToNotificationTemplatePreviewResponse(
            object source, NotificationTemplatePreviewRequest destination)
        {
            XmlNotificationTemplatePreviewResponse xmlResponse = source as XmlNotificationTemplatePreviewResponse;
            if (xmlResponse == null)
            {
                throw new InvalidOperationException();
            }

            // A field-for-field copy into the existing response object; nothing else on it is
            // touched.
            destination.Response.HtmlText = xmlResponse.HtmlText;
            destination.Response.ReplyApproveIntro = xmlResponse.ReplyApproveIntro;
            destination.Response.ReplyRejectIntro = xmlResponse.ReplyRejectIntro;
            destination.Response.Trace = xmlResponse.Trace;
        }


        #region Fields

        // Holds a globally accessible instance of this class

        static private IRequestTypeProvider _instance = new WorkflowRequestTypeProvider();

        #endregion
    }
}
