CREATE TABLE country (country_id INTEGER PRIMARY KEY, country_name TEXT);
CREATE TABLE state (state_id INTEGER PRIMARY KEY, state_name TEXT, country_id INTEGER);
CREATE TABLE city (city_id INTEGER PRIMARY KEY, city_name TEXT, state_id INTEGER);
CREATE TABLE users (user_id INTEGER PRIMARY KEY, user_name TEXT, profile_image TEXT DEFAULT '', first_name TEXT, last_name TEXT,
  dob TEXT, gender TEXT, address TEXT, country_name TEXT, state_name TEXT, city_name TEXT, pincode TEXT, ph_no TEXT, email_id TEXT);
INSERT INTO country VALUES (1, 'India'), (2, 'Canada');
INSERT INTO state VALUES (1, 'Maharashtra', 1), (2, 'Kerala', 1), (3, 'Ontario', 2), (4, 'Quebec', 2);
INSERT INTO city VALUES (1, 'Mumbai', 1), (2, 'Pune', 1), (3, 'Kochi', 2), (4, 'Thrissur', 2),
  (5, 'Toronto', 3), (6, 'Ottawa', 3), (7, 'Montreal', 4), (8, 'Quebec City', 4);
INSERT INTO users (user_id, user_name) VALUES (1, 'asha'), (2, 'ben');
