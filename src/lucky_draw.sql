-- The lucky draw's data, made if missing with its rows put in if missing.
-- tbl_draw: five tiers a map node. The percents are cut points falling to 0 at tier 5; tier 1
-- holds the node's Tile.
CREATE TABLE IF NOT EXISTS tbl_draw (Node INTEGER, Tier INTEGER, Tile INTEGER, Soul INTEGER, Soul_Percent REAL, Food INTEGER, Food_Percent REAL, Cube INTEGER, Cube_Percent REAL, PRIMARY KEY (Node, Tier));

-- tbl_hero: levels are 0-based; a hero without LevelGift is never a gift.
CREATE TABLE IF NOT EXISTS tbl_hero (ID INTEGER PRIMARY KEY, ImageName TEXT, Chapter INTEGER, Level INTEGER, LevelGift INTEGER, ValueOpen INTEGER, DrawType TEXT, DrawValue INTEGER, DrawPercent REAL, IsOpen INTEGER DEFAULT 0);

INSERT OR IGNORE INTO tbl_draw VALUES
(1, 1, 304, 100, 90, 250, 85, 10, 95),
(1, 2, 0, 80, 70, 200, 65, 8, 80),
(1, 3, 0, 60, 45, 150, 40, 6, 55),
(1, 4, 0, 40, 20, 100, 15, 4, 30),
(1, 5, 0, 20, 0, 50, 0, 2, 0),
(2, 1, 225, 200, 90, 500, 85, 20, 95),
(2, 2, 0, 160, 70, 400, 65, 16, 80),
(2, 3, 0, 120, 45, 300, 40, 12, 55),
(2, 4, 0, 80, 20, 200, 15, 8, 30),
(2, 5, 0, 40, 0, 100, 0, 4, 0),
(3, 1, 333, 300, 90, 750, 85, 30, 95),
(3, 2, 0, 240, 70, 600, 65, 24, 80),
(3, 3, 0, 180, 45, 450, 40, 18, 55),
(3, 4, 0, 120, 20, 300, 15, 12, 30),
(3, 5, 0, 60, 0, 150, 0, 6, 0),
(4, 1, 144, 400, 90, 1000, 85, 40, 95),
(4, 2, 0, 320, 70, 800, 65, 32, 80),
(4, 3, 0, 240, 45, 600, 40, 24, 55),
(4, 4, 0, 160, 20, 400, 15, 16, 30),
(4, 5, 0, 80, 0, 200, 0, 8, 0),
(5, 1, 252, 500, 90, 1250, 85, 50, 95),
(5, 2, 0, 400, 70, 1000, 65, 40, 80),
(5, 3, 0, 300, 45, 750, 40, 30, 55),
(5, 4, 0, 200, 20, 500, 15, 20, 30),
(5, 5, 0, 100, 0, 250, 0, 10, 0),
(6, 1, 405, 600, 90, 1500, 85, 60, 95),
(6, 2, 0, 480, 70, 1200, 65, 48, 80),
(6, 3, 0, 360, 45, 900, 40, 36, 55),
(6, 4, 0, 240, 20, 600, 15, 24, 30),
(6, 5, 0, 120, 0, 300, 0, 12, 0);

INSERT OR IGNORE INTO tbl_hero VALUES
(1, 'hero_knight', 1, 0, 10, 1, 'Soul', 4, 50, 0),
(2, 'hero_archer', 1, 0, NULL, 2, 'Food', 5, 40, 0),
(3, 'hero_mage', 1, 5, NULL, 1, 'Cube', 4, 30, 0),
(4, 'hero_monk', 2, 40, NULL, 1, 'Soul', 4, 30, 0),
(5, 'hero_rogue', 2, 50, NULL, 1, 'Food', 5, 30, 0),
(6, 'hero_golem', 3, 80, NULL, 2, 'Cube', 4, 20, 0),
(7, 'hero_dragon', 3, 90, NULL, 1, 'Soul', 5, 20, 0);
