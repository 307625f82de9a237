<%@ WebHandler Language="C#" Class="JALVINO.Screen.Manage.Handlers.BranchHandler" %>
