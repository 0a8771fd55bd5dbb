/// <summary>
/// The server set chosen on NetInfo in the inspector. Normal, the inspector default, is the local build.
/// </summary>
public enum DevMode
{
	Normal				= 0,
	Development			= 10,
	Development_SJ		= 11,
	Development_KJ		= 12,
	Development_KY		= 13,
	SQA					= 20,
	SQA_iOS				= 21,
	AWS					= 30,
	Release_Google		= 50,
	Release_AppStore	= 51
};
