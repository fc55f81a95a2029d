/// <summary>
/// Match states where HasSymbolAndMatch (3) equals HasSymbol (1) combined bitwise with HasMatch
/// (2).
/// </summary>
enum MatchState {
	HasSymbol = 1, 
	HasMatch = 2, 
	HasSymbolAndMatch = 3
};
