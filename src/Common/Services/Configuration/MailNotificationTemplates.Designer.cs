namespace ActiveRoles.Common.Services.Configuration
{
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
  internal class MailNotificationTemplates
  {
    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal MailNotificationTemplates()
    {
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if ((object.ReferenceEquals(resourceMan, null)))
        {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ActiveRoles.Common.Services.Configuration.Notifications.MailNotificationTempla" +
                  "tes", typeof(MailNotificationTemplates).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
      get
      {
        return resourceCulture;
      }
      set
      {
        resourceCulture = value;
      }
    }

    internal static string OnActivityEvent
    {
      get
      {
        return ResourceManager.GetString("OnActivityEvent", resourceCulture);
      }
    }

    internal static string OnWorkflowEvent
    {
      get
      {
        return ResourceManager.GetString("OnWorkflowEvent", resourceCulture);
      }
    }

    internal static string OperationCanceled
    {
      get
      {
        return ResourceManager.GetString("OperationCanceled", resourceCulture);
      }
    }

    internal static string OperationCompleted
    {
      get
      {
        return ResourceManager.GetString("OperationCompleted", resourceCulture);
      }
    }

    internal static string OperationFailed
    {
      get
      {
        return ResourceManager.GetString("OperationFailed", resourceCulture);
      }
    }

    internal static string TaskApproved
    {
      get
      {
        return ResourceManager.GetString("TaskApproved", resourceCulture);
      }
    }

    internal static string TaskCreated
    {
      get
      {
        return ResourceManager.GetString("TaskCreated", resourceCulture);
      }
    }

    internal static string TaskEscalated
    {
      get
      {
        return ResourceManager.GetString("TaskEscalated", resourceCulture);
      }
    }

    internal static string TaskReassigned
    {
      get
      {
        return ResourceManager.GetString("TaskReassigned", resourceCulture);
      }
    }

    internal static string TaskRejected
    {
      get
      {
        return ResourceManager.GetString("TaskRejected", resourceCulture);
      }
    }
  }
}
