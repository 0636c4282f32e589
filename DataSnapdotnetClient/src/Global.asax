<%@ Application Language="C#" Inherits="DataSnapdotnetClient.Global_asax" %>
