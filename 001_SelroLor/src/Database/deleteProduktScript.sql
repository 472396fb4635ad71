DELETE FROM [ProduktKunde]
UPDATE [Positionen] SET [ProduktID] = NULL WHERE [ProduktID] IS NOT NULL
DELETE FROM [Produkte]
