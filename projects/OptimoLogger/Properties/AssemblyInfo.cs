// log4net reads its appenders (MyRollingFileAppender, whose file ShellViewModel.ChangeFilePath moves per run)
// from the log4net section of App.config.
[assembly: log4net.Config.XmlConfigurator]
