namespace BasicComponents.BasicDeviceModel.Presentation
{
	/// <summary>
	/// Not marked ComVisible, and IItemPresenter.GetAdditionalInfo takes its id as a string rather
	/// than this enum. Reordering still changes the numeric values seen by .NET callers.
	/// </summary>
	public enum GetAdditionalInfoId
	{
		BitOffset,
		BitLength,
		Index,
		SubIndex,
		DataType,
		IsDynamic,
		IsExcludedFromDataStorage,
		SubIndexSupport,
		ItemCount,
		IsRecordVariable,
		IsArrayVariable,
		ArrayItemDataType,
		ByteLength,
		ParentBitLength,
		ParentDataType,
		ParentName,
		ParentId,
		IsSimpleVariable,
		IsProcessData,
		RawCommunicationData,
		ParentRawCommunicationData,
		IsValueTransformerSpecified,
		LinearTransformerScalingFactor,
		LinearTransformerOffset,
		ValueBeforeTransformation,
		NumberFormat,
		Unit
	}
}
